// Stand-in for the GetSocial SDK (GetSocialSdk.Core): nobody is signed in, the user is anonymous and has no id.
// The fields are plain so that a test may set a signed-in user.
namespace GetSocialSdk.Core
{
    public static class GetSocial
    {
        public static class User
        {
            public static string Id = string.Empty;
            public static string DisplayName = string.Empty;
            public static string AvatarUrl = string.Empty;
            public static bool IsAnonymous = true;
        }
    }
}

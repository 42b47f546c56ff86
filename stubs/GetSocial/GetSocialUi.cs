// Stand-in for the GetSocial SDK's views (GetSocialSdk.Ui): no view is ever opened, so there is none to close.
namespace GetSocialSdk.Ui
{
    public static class GetSocialUi
    {
        public static bool CloseView(bool saveViewState = false)
        {
            return false;
        }
    }
}

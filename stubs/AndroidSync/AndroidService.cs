// Stand-in for the AndroidSync plug-in (Google Play sign-in and cloud save): nobody is signed in, so a sign-in
// fails through its callback and a load finds no save. A test may set SignedIn and CloudSave.
using System;

namespace AndroidSync
{
    public static class AndroidService
    {
        public static bool SignedIn;
        public static string CloudSave;
        public static string dataSave;
        private static Action onLoaded;
        private static Action onLoadFailed;

        public static void RegisterActionLoading(Action loaded, Action loadFailed)
        {
            onLoaded = loaded;
            onLoadFailed = loadFailed;
        }

        public static bool IsLogin()
        {
            return SignedIn;
        }

        public static void Login(Action success, Action failure)
        {
            Action done = SignedIn ? success : failure;
            if (done != null)
            {
                done();
            }
        }

        public static void LoadGame()
        {
            dataSave = SignedIn ? CloudSave : null;
            Action done = dataSave != null ? onLoaded : onLoadFailed;
            if (done != null)
            {
                done();
            }
        }
    }
}

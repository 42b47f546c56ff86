// Stand-in for the AndroidSync plug-in (Google Play sign-in and cloud save): nobody is signed in, so a sign-in
// fails through its callback and a load finds no save. A test may set SignedIn and CloudSave. As on the device,
// the answers come on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AndroidSync
{
    public static class AndroidService
    {
        public static bool SignedIn;
        public static string CloudSave;
        public static string dataSave;
        private static Action onLoaded;
        private static Action onLoadFailed;
        private static readonly List<Action> answers = new List<Action>();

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
            Later(() => (SignedIn ? success : failure)?.Invoke());
        }

        public static void LoadGame()
        {
            Later(() =>
            {
                dataSave = SignedIn ? CloudSave : null;
                (dataSave != null ? onLoaded : onLoadFailed)?.Invoke();
            });
        }

        private static void Later(Action answer)
        {
            answers.Add(answer);
            Engine.Tick -= Answer;
            Engine.Tick += Answer;
        }

        private static void Answer()
        {
            Action[] due = answers.ToArray();
            answers.Clear();
            foreach (Action a in due)
            {
                a();
            }
        }
    }
}

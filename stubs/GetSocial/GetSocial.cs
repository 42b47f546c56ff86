// Stand-in for the GetSocial SDK (GetSocialSdk.Core): as the SDK does, each install has an anonymous user with its own
// id, made on the first use in that install's folder (Application.persistentDataPath, file GetSocialUser.txt) and kept
// there with the display name the game gives the user (the service keeps a user's name). Nobody signs in (no Facebook
// identity): the user stays anonymous. The members are plain so that a test may set a signed-in user (the id it sets
// holds until the install's folder changes).
using System;
using System.IO;
using UnityEngine;

namespace GetSocialSdk.Core
{
    public static class GetSocial
    {
        public static class User
        {
            static string id, displayName, idFolder;
            public static string AvatarUrl = string.Empty;
            public static bool IsAnonymous = true;

            static string UserFile => Path.Combine(idFolder, "GetSocialUser.txt");

            // The install's user from its file: the id on the first line, the display name on the second.
            static void Load()
            {
                if (idFolder == Application.persistentDataPath)
                {
                    return;
                }
                idFolder = Application.persistentDataPath;
                if (!File.Exists(UserFile))
                {
                    Directory.CreateDirectory(idFolder);
                    File.WriteAllText(UserFile, Guid.NewGuid().ToString("N"));
                }
                string[] lines = File.ReadAllLines(UserFile);
                id = lines[0];
                displayName = lines.Length > 1 ? lines[1] : string.Empty;
            }

            public static string Id
            {
                get
                {
                    Load();
                    return id;
                }
                set
                {
                    Load();
                    id = value;
                }
            }

            public static string DisplayName
            {
                get
                {
                    Load();
                    return displayName;
                }
                set
                {
                    Load();
                    displayName = value;
                    File.WriteAllLines(UserFile, new[] { File.ReadAllLines(UserFile)[0], value });
                }
            }
        }
    }
}

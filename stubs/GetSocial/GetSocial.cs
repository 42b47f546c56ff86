// Stand-in for the GetSocial SDK (GetSocialSdk.Core): as the SDK does, each install has an anonymous user with its own
// id, made on the first use in that install's folder (Application.persistentDataPath, file GetSocialUser.txt) and kept
// there. Nobody signs in (no Facebook identity): the user stays anonymous. The members are plain so that a test may set a
// signed-in user (the id it sets holds until the install's folder changes).
using System;
using System.IO;
using UnityEngine;

namespace GetSocialSdk.Core
{
    public static class GetSocial
    {
        public static class User
        {
            static string id, idFolder;
            public static string DisplayName = string.Empty;
            public static string AvatarUrl = string.Empty;
            public static bool IsAnonymous = true;

            public static string Id
            {
                get
                {
                    if (idFolder != Application.persistentDataPath)
                    {
                        idFolder = Application.persistentDataPath;
                        string file = Path.Combine(idFolder, "GetSocialUser.txt");
                        if (!File.Exists(file))
                        {
                            Directory.CreateDirectory(idFolder);
                            File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                        }
                        id = File.ReadAllText(file);
                    }
                    return id;
                }
                set
                {
                    idFolder = Application.persistentDataPath;
                    id = value;
                }
            }
        }
    }
}

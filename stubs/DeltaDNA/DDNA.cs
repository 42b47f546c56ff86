// Stand-in for the DeltaDNA SDK's DDNA singleton: events are kept in memory (RecordedEvents) once the SDK has
// started; engagements are answered with an empty response: no offer is ever served.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DeltaDNA
{
    public class DDNA : MonoBehaviour
    {
        private static DDNA instance;
        public readonly List<GameEvent> RecordedEvents = new List<GameEvent>();

        public static DDNA Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("DeltaDNA");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<DDNA>();
                }
                return instance;
            }
        }

        public bool HasStarted { get; private set; }
        public string UserID { get; private set; }
        public string ClientVersion { get; set; }
        public AndroidNotifications AndroidNotifications { get; } = new AndroidNotifications();

        public void SetLoggingLevel(Logger.Level level)
        {
        }

        // The user id is made once and kept in PlayerPrefs, as the SDK does (from the engine's seedable Random).
        public void StartSDK(string envKey, string collectURL, string engageURL)
        {
            UserID = PlayerPrefs.GetString("DDSDK_USER_ID", string.Empty);
            if (UserID.Length == 0)
            {
                char[] id = new char[32];
                for (int i = 0; i < id.Length; i++)
                {
                    id[i] = "0123456789abcdef"[UnityEngine.Random.Range(0, 16)];
                }
                UserID = new string(id);
                PlayerPrefs.SetString("DDSDK_USER_ID", UserID);
            }
            HasStarted = true;
        }

        public void RecordEvent(GameEvent gameEvent)
        {
            if (!HasStarted)
            {
                Debug.LogWarning("DeltaDNA: event " + gameEvent.Name + " dropped, the SDK has not started");
                return;
            }
            RecordedEvents.Add(gameEvent);
        }

        public void RequestEngagement(Engagement engagement, Action<Dictionary<string, object>> callback)
        {
            if (engagement == null)
            {
                throw new ArgumentNullException("engagement");
            }
            callback(new Dictionary<string, object>());
        }
    }

    public class Logger
    {
        public enum Level
        {
            DEBUG
        }
    }

    // Push notifications need a push service, which is not here: registering fails through its event.
    public class AndroidNotifications
    {
        public event Action<string> OnDidRegisterForPushNotifications;
        public event Action<string> OnDidFailToRegisterForPushNotifications;
        public event Action<string> OnDidReceivePushNotification;
        public event Action<string> OnDidLaunchWithPushNotification;

        public void RegisterForPushNotifications(bool secondary)
        {
            if (OnDidFailToRegisterForPushNotifications != null)
            {
                OnDidFailToRegisterForPushNotifications("No push service on this platform");
            }
        }
    }
}

// Stand-in for SmartLocalization's LanguageManager: loads Resources/Localization/Languages.json (the languages offered,
// the first is the default) and one file a language, Resources/Localization/Language_<code>.json ({"key": "text"}).
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager : MonoBehaviour
    {
        private const string FOLDER = "Localization/";
        private static LanguageManager instance;
        private List<SmartCultureInfo> cultures;
        private Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("LanguageManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<LanguageManager>();
                    TextAsset list = Resources.Load<TextAsset>(FOLDER + "Languages");
                    instance.cultures = JsonConvert.DeserializeObject<List<SmartCultureInfo>>(list.text);
                    instance.ChangeLanguage(instance.cultures[0]);
                }
                return instance;
            }
        }

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        public List<SmartCultureInfo> GetSupportedLanguages()
        {
            return new List<SmartCultureInfo>(cultures);
        }

        public void ChangeLanguage(string languageCode)
        {
            SmartCultureInfo culture = cultures.Find(c => c.languageCode == languageCode);
            if (culture == null)
            {
                Debug.LogError("LanguageManager: language not supported: " + languageCode);
                return;
            }
            ChangeLanguage(culture);
        }

        public void ChangeLanguage(SmartCultureInfo cultureInfo)
        {
            TextAsset file = Resources.Load<TextAsset>(FOLDER + "Language_" + cultureInfo.languageCode);
            if (file == null)
            {
                Debug.LogError("LanguageManager: no language file for " + cultureInfo.languageCode);
                return;
            }
            texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(file.text);
            // No change event is raised here, unlike SmartLocalization, whose LanguageManager
            // notifies its OnChangeLanguage listeners after a language is loaded.
            CurrentlyLoadedCulture = cultureInfo;
        }

        // As SmartLocalization does, an unknown key gives null.
        public string GetTextValue(string key)
        {
            string value;
            if (key != null && texts.TryGetValue(key, out value))
            {
                return value;
            }
            Debug.LogWarning("LanguageManager: no text for key " + key + " in " + CurrentlyLoadedCulture.languageCode);
            return null;
        }
    }
}

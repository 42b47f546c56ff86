/*
 * Switches the game language to langInfo on a button press, reloads game text, stores the language
 * code in PlayerPrefs and then reloads the simulation's language.
 */
using SmartLocalization;
using UnityEngine;

public class ButtonLanguageBehaviour : MonoBehaviour
{
    public SmartCultureInfo langInfo;

    // change language
    public void OnChangeLanguage()
    {
        LanguageManager.Instance.ChangeLanguage(langInfo);

        Singleton<GameText>.Instance.ReloadText();

        PlayerPrefs.SetString("LANG_CODE", langInfo.languageCode);
        PlayerPrefs.Save();

        MonoSingleton<SimulationInstanceBehaviour>.Instance.LoadLanguage();
    }
}

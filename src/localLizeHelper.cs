using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

/// <summary>
/// Fills each Text in value with the localized string for the key at the same index, using the
/// PoesenOne font; keys needs at least as many entries as value.
/// </summary>
public class LocalLizeHelper : MonoBehaviour {

    public string [] keys;
    public Text [] value;

    public bool IsDebug = false;
	// Use this for initialization
	void Awake () {
        // Only debug instances fill their texts in Awake; others wait for LazyLoad.
        if (IsDebug)
        {
            for (int i = 0; i < value.Length; i++)
            {
                value[i].text = LanguageManager.Instance.GetTextValue(keys[i]);
                value[i].font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
            }
        }
	}
    void OnEnable()
    {
        // Each enable schedules the refill one frame's time later, so texts pick up the current
        // language whenever the object is shown again.
        Invoke("LazyLoad", Time.deltaTime);
    }
    protected void LazyLoad()
    {
        for (int i = 0; i < value.Length; i++)
        {
            value[i].text = LanguageManager.Instance.GetTextValue(keys[i]);
            value[i].font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        }
    }
}

/*
 * Picks a font by its enum index, from the Vietnamese array when the language code is "vi",
 * otherwise from the general array.
 */
using UnityEngine;

public class FontManager : Singleton<FontManager>{
    public Font[] fontGenerals;
    [Header("Override For Vietnamese")]
    public Font[] fontVi;

    public Font GetFont(FontType fontType) {
        if (GameUtils.GetLanguageCode() == "vi")
            return fontVi[(int)fontType];
        else return fontGenerals[(int)fontType];
    }
}

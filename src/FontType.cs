/// <summary>
/// Index of a font in FontManager.fontGenerals / fontVi.
/// </summary>
public enum FontType
{
    ChaleOne,
    PoesenOne,
    Pony
}

/// <summary>
/// Child index of the parts of a simple dialog: title, description, "no"/"later" button.
/// </summary>
public enum IndexChildDialog
{
    TITLE_TEXT,
    DESC_TEXT,
    NO_TEXT
}

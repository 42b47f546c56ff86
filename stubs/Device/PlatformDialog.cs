// Stand-in for the native dialog plug-in: keeps the dialog shown (title, message, button labels) until a test or
// the host answers it with Answer(true) for the first button or Answer(false) for the second.
using System;

public static class PlatformDialog
{
    public enum Type
    {
        OKCancel
    }

    public static string Title, Message, PositiveLabel, NegativeLabel;
    public static bool IsShowing;
    private static Action onPositive, onNegative;

    public static void SetButtonLabel(string positive, string negative)
    {
        PositiveLabel = positive;
        NegativeLabel = negative;
    }

    public static void Show(string title, string message, Type type, Action positive, Action negative)
    {
        Title = title;
        Message = message;
        onPositive = positive;
        onNegative = negative;
        IsShowing = true;
    }

    public static void Answer(bool positive)
    {
        if (!IsShowing)
        {
            return;
        }
        IsShowing = false;
        Action action = positive ? onPositive : onNegative;
        if (action != null)
        {
            action();
        }
    }
}

// Stand-in for the native dialog plug-in: keeps the dialog shown (title, message, button labels); nobody answers it.
using System;

public static class PlatformDialog
{
    public enum Type
    {
        OKCancel
    }

    public static string Title, Message, PositiveLabel, NegativeLabel;
    public static bool IsShowing;

    public static void SetButtonLabel(string positive, string negative)
    {
        PositiveLabel = positive;
        NegativeLabel = negative;
    }

    public static void Show(string title, string message, Type type, Action positive, Action negative)
    {
        Title = title;
        Message = message;
        IsShowing = true;
    }
}

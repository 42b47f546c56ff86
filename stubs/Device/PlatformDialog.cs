// Stand-in for the native dialog plug-in: there is no native dialog here; nobody answers it.
using System;

public static class PlatformDialog
{
    public enum Type
    {
        OKCancel
    }

    public static void SetButtonLabel(string positive, string negative)
    {
    }

    public static void Show(string title, string message, Type type, Action positive, Action negative)
    {
    }
}

// Stand-in for unity-webview's WebViewObject: there is no browser nor network here, so a page never loads and the
// error callback says so. The URL asked for is kept.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string msg);

    private Callback onError;
    public string Url;

    /// <summary>
    /// Only the error callback is kept here.
    /// </summary>
    public void Init(Callback cb = null, bool transparent = false, string ua = "", Callback err = null, Callback ld = null, bool enableWKWebView = false)
    {
        onError = err;
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
    }

    public void SetVisibility(bool v)
    {
    }

    public void LoadURL(string url)
    {
        Url = url;
        if (onError != null)
        {
            onError("Cannot load " + url + ": no web view on this platform");
        }
    }
}

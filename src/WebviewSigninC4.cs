/*
 * Opens an in-game web view on the configured Url with a close button and a loading label, and
 * removes it on close. OpenWebview updates the button and flags the option dialog, then the
 * coroutine creates the WebViewObject and wires logging callbacks plus a load callback that turns
 * the label into Close. A Url starting with http loads directly. Any other Url is treated as a
 * path under StreamingAssets, copied with its image sibling into persistent storage, and loaded as
 * a local file.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;

public class WebviewSigninC4 : MonoBehaviour
{
    /// <summary>
    /// Either an address starting with http or a relative path ending in .html.
    /// </summary>
    public string Url;
    public DialogOptionBehaviour dialogOption;
    public GameObject btnCloseWebview;
    public Text txtClose;
    public Animator animText;

    public void OpenWebview()
    {
        txtClose.text = "Loading...";
        animText.enabled = true;

        btnCloseWebview.SetActive(true);

        StartCoroutine(_OpenWebview());

        // Stays true until CloseWebView clears it.
        dialogOption.isShowWebView = true;
    }

    WebViewObject webViewObject;
    /// <summary>
    /// Destroys the view only if one exists, so repeated calls just hide the button and clear the
    /// flag.
    /// </summary>
    public void CloseWebView()
    {
        if (webViewObject != null)
        {
            Destroy(webViewObject.gameObject);
            webViewObject = null;
        }

        btnCloseWebview.SetActive(false);

        dialogOption.isShowWebView = false;
    }

    void OnLoginSuccess()
    {
    }

    /// <summary>
    /// Hides the UI and shows the free cat dialog with fixed text; when the dialog closes, it
    /// restores the UI and moves to the garden, then opens the cat panel.
    /// </summary>
    void RewardGift()
    {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);

        DialogFreeCatBehaviour dialog = AppManager.ShowDialog<DialogFreeCatBehaviour>("prefabs/simulation/DialogFreeCat", null, () => {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
            MonoSingleton<SimulationInstanceBehaviour>.Instance.MoveToGarden(1, () => {
                //show happy state to invite player open box
                MonoSingleton<SimulationInstanceBehaviour>.Instance.hideBotUI();
                MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.SetActive(false);
                MonoSingleton<SimulationInstanceBehaviour>.Instance.openPanelCat();
            });
        });

        var dataDialog = new Dictionary<string, string>();
        dataDialog.Add("REWARD_TYPE", "CAT");
        dataDialog.Add("INFO", "Thank you");
        dataDialog.Add("DESC", "It's so cute, right?");
        dataDialog.Add("CATNAME", "SandCat");

        dialog.Setup(dataDialog);
    }

    public IEnumerator _OpenWebview()
    {
        webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
        webViewObject.Init(
            (msg) =>
            {
                Debug.Log(string.Format("CallFromJS[{0}]", msg));
            },
            false,
            "Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53",
            (msg) =>
            {
                Debug.Log(string.Format("CallOnError[{0}]", msg));
            },
            (msg) =>
            {
                Debug.Log(string.Format("CallOnLoaded[{0}]", msg));
                txtClose.text = "Close";
                txtClose.color = Color.white;
                animText.enabled = false;

                // Reaching the site's home page counts as a finished sign-in: the view is
                // destroyed and OnLoginSuccess is called.
                if (msg == "http://www.channel4.com/")
                {
                    Destroy(webViewObject.gameObject);
                    webViewObject = null;

                    OnLoginSuccess();
                }
            },
            true);

        // Leaves the bottom tenth of the screen uncovered.
        webViewObject.SetMargins(0, 0, 0, Camera.main.pixelHeight / 10);
        webViewObject.SetVisibility(true);
        if (Url.StartsWith("http"))
        {
            // Only spaces are escaped.
            webViewObject.LoadURL(Url.Replace(" ", "%20"));
        }
        else
        {
            // The .jpg sibling is copied first, because the loop loads the page and breaks on
            // .html; e.g. page.html copies page.jpg and then page.html.
            string[] exts = { ".jpg", ".html" };
            foreach (string ext in exts)
            {
                var url = Url.Replace(".html", ext);
                var src = System.IO.Path.Combine(Application.streamingAssetsPath, url);
                var dst = System.IO.Path.Combine(Application.persistentDataPath, url);
                byte[] result = null;
                if (src.Contains("://"))
                {  // for Android
                    var www = new WWW(src);
                    yield return www;
                    result = www.bytes;
                }
                else
                {
                    result = System.IO.File.ReadAllBytes(src);
                }
                // Overwrites any earlier copy in persistent data.
                System.IO.File.WriteAllBytes(dst, result);
                if (ext == ".html")
                {
                    webViewObject.LoadURL("file://" + dst.Replace(" ", "%20"));
                    break;
                }
            }
        }
        yield break; 
    }
}

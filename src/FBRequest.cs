using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

// One received Facebook request in DialogFBRequests: a friend asking for a life is answered by sending food, an invite is dismissed.
public class FBRequest : MonoBehaviour
{
    public Text txtMessage;
    public Text txtButton;

    private FBMessageData data;
    private DialogFBRequestsBehaviour dialog;

    public void Init(FBMessageData data, DialogFBRequestsBehaviour dialog)
    {
        this.data = data;
        this.dialog = dialog;
        GameText text = Singleton<GameText>.Instance;
        bool ask = data.Type == FBRequestType.ASKFOR;
        txtMessage.text = data.FromName + ": " + (ask ? text.TEXT_SEND_MESSAGE_ASKFOR : text.TEXT_SEND_MESSAGE_INVITE);
        txtButton.text = ask ? text.TEXT_BUTTON_SEND : text.TEXT_DIALOG_OK;
        txtMessage.font = txtButton.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
    }

    // The row's button.
    public void OnTouchAccept()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        if (data.Type == FBRequestType.ASKFOR)
        {
            FB.AppRequest(Singleton<GameText>.Instance.TEXT_MESSAGE_SEND_FISH, new List<string> { data.FromID }, null, null, null, string.Empty, null, null);
            Singleton<AnalyticManager>.Instance.SetSendFishEvent();
        }
        ClassSingleton<FBSocialProvider>.Instance.RemoveMessage(data);
        dialog.Requests.Remove(this);
        Destroy(gameObject);
    }
}

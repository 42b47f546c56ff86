using UnityEngine;
using UnityEngine.UI;

// One received Facebook request in DialogFBRequests: who sent it, what it asks and the button text.
public class FBRequest : MonoBehaviour
{
    public Text txtMessage;
    public Text txtButton;

    public void Init(FBMessageData data, DialogFBRequestsBehaviour dialog)
    {
        GameText text = Singleton<GameText>.Instance;
        bool ask = data.Type == FBRequestType.ASKFOR;
        txtMessage.text = data.FromName + ": " + (ask ? text.TEXT_SEND_MESSAGE_ASKFOR : text.TEXT_SEND_MESSAGE_INVITE);
        txtButton.text = ask ? text.TEXT_BUTTON_SEND : text.TEXT_DIALOG_OK;
        txtMessage.font = txtButton.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
    }
}

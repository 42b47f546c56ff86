/*
 * Copies the tapped quick message's text into the review input field, replacing what was typed.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickMessageItemController : MonoBehaviour
{
    public Text txtMessage;
    public InputField txtReview;

    public void OnTouchQuickMessage()
    {
        txtReview.text = txtMessage.text;
    }
}

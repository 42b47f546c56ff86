/*
 * Runs the review dialog shown while visiting a friend, where the visitor picks a paw rating and
 * writes a comment. Start fills the input with the visitor's earlier comment for this friend and
 * sets fonts. Update calls StartTyping whenever the input has focus, which slides the dialog up
 * and pops in quick messages and the OK button. StopTyping reverses that and then fades a message
 * popup in and out. GetRating and GetComment are read when the visit ends, and isTyping keeps the
 * raise animation from replaying every focused frame.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DialogReviewController : Singleton<DialogReviewController>
{
	[Header("UI")]
	public RectTransform reviewHolder;

    public RectTransform quickMessageHolder;

    public InputField inputField;
	
    public Button btnOkie;

	// For pawPrint
	[Space]
    public PawPrintController[] listPawPrint;
	
	// Position setup
	[Space]
    [Header("Default pos")]
    public int reviewPosYDefault;
    public int reviewPosYInUse;
	
    [SerializeField]
    private CanvasGroup MessagePopup;
    /// <summary>
    /// Set by StartTyping and cleared only when the StopTyping shrink finishes, so focusing during
    /// that 0.3 s shrink does not raise the dialog again.
    /// </summary>
    private bool isTyping;

    void Start()
    {
        // The friend's social id comes from FriendZoneController, so that singleton must hold
        // friend data by the time this Start runs; the text is filled whenever the callback
        // returns.
        Singleton<FirebaseManager>.Instance.GetOldComment(Singleton<FriendZoneController>.Instance.friendData.getSocialId, (oldComment) =>
        {
            inputField.text = oldComment;
        });
        inputField.textComponent.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        btnOkie.GetComponentInChildren<Text>().font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
    }
    private void Update()
    {
        if (inputField.isFocused)
        {
            StartTyping();
            return;
        }
    }
    public void EnableMessage()
    {
        // DOKill(true) completes any running fade first, so repeated calls restart the fade from
        // full alpha instead of stacking tweens.
        MessagePopup.DOKill(true);
        MessagePopup.gameObject.SetActive(true);
        MessagePopup.DOFade(1, 0.5f).OnComplete(() =>
        {
            MessagePopup.alpha = 1;
            // Shows the popup for one second at full alpha, then DisableMessage fades it out over
            // one more second.
            Invoke("DisableMessage", 1f);
        });
    }
    public void DisableMessage()
    {
        MessagePopup.DOFade(0, 1f).OnComplete(() =>
        {
            MessagePopup.gameObject.SetActive(false);
        });
    }
    public void StartTyping()
    {
        if (isTyping)
        {
            return;
        }
        isTyping = true;
        reviewHolder.DOAnchorPosY(reviewPosYInUse, 0.3f);

        quickMessageHolder.gameObject.SetActive(true);
        quickMessageHolder.DOScale(1, 0.3f).SetEase(Ease.OutBack);
        btnOkie.gameObject.SetActive(true);
    }
    public void StopTyping(bool forceStop)
    {
        // An empty comment keeps the dialog raised unless forceStop is true.
        if (!string.IsNullOrEmpty(inputField.text) || forceStop)
        {
            reviewHolder.DOAnchorPosY(reviewPosYDefault, 0.3f);
            quickMessageHolder.DOScale(0, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                quickMessageHolder.gameObject.SetActive(false);
                isTyping = false;
                
                // hide btnOkie and enable Message
                btnOkie.gameObject.SetActive(false);
                EnableMessage();
            });
        }
    }
    public int GetRating()
    {
        int rate = 0;
        // Counts lit paws, not the highest lit index; since PawPrintController lights each lower
        // paw with the tapped one, lighting the third of five gives 3.
        for (int i = 0; i < listPawPrint.Length; i++)
        {
            if (listPawPrint[i].isOn)
            {
                rate++;
            }
        }
        return rate;
    }
    public string GetComment()
    {
        return inputField.text;
    }

    #region COMMENT BUTTON EVENT
    public void CheckBadWord()
    {
        // Replaces the typed text with the filtered text returned by SocialController.
        this.inputField.text = MonoSingleton<SocialController>.Instance.FilterBadWord(this.inputField.text);
    }

    #endregion
}

/*
 * Runs a dialogue box that slides into view, shows one message or a sequence of messages, and
 * leaves when clicked. Show and ShowMoreText fill in the text and slide the box in. ShowContentUI
 * then grows it and, after a delay, turns on click handling. Update moves through the messages on
 * each click and calls Hide once they run out. Hide shrinks the box, slides it off-screen, and
 * runs the callback that SetAction registered. The isShow flag blocks clicks while any transition
 * is running.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class TutorialBoxBehaviour : MonoBehaviour
{
    /// <summary>
    /// Anchored Y positions. GetPosition decides which anchors each Y value is measured from.
    /// </summary>
    private const float DISAPPEAR_POS_Y = -609f;
    private const float APPEAR_BOT_POS_Y = 43f;
    private const float APPEAR_MID_POS_Y = 959f;
    private const float APPEAR_TOP_POS_Y = -803f;

    [Header("UI Element")]
    [SerializeField]
    private RectTransform rectTransform;
	[SerializeField]
	private Image avatar;
	[SerializeField]
	private Text txtName;
	[SerializeField]
	private Text txtContent;
	[SerializeField]
	private Text txtContinue;

    [Space]
    [SerializeField]
    private Sprite[] listAvatarSprite;

	[SerializeField]
	private Vector2 normalSize;
	[SerializeField]
	private Vector2 smallSize;

	/// <summary>
	/// Goes true only through the delayed EnableShow call, so clicks are ignored during animations.
	/// </summary>
	private bool isShow;
	private int contentIndex;
	/// <summary>
	/// Stays null for a single-message box, so the next click hides it.
	/// </summary>
	private string[] contentArray;

	private Action actionCallback;

    private void Awake()
    {
        // A zero-duration tween moves the box off-screen immediately.
        rectTransform.DOAnchorPosY(DISAPPEAR_POS_Y, 0, false);
    }

    void OnEnable()
    {
        txtName.font = FontManager.Instance.GetFont(FontType.ChaleOne);
        txtContent.font = FontManager.Instance.GetFont(FontType.PoesenOne);
        txtContinue.font = FontManager.Instance.GetFont(FontType.PoesenOne);
    }

	void Update()
	{
		if(isShow && Input.GetMouseButtonDown(0))
		{
			// After the first message is shown, each click shows the entry at contentIndex. The
			// first click after the last entry clears the array and hides the box.
			if (contentArray != null)
			{
				if (contentIndex < contentArray.Length)
				{
					ShowNext(contentArray[contentIndex]);
					contentIndex++;
					if(contentIndex == contentArray.Length - 1)
					{
						txtContinue.gameObject.SetActive(false);
					}
				}
				else
				{
					contentArray = null;
					Hide();
				}
			}
			else
			{
				Hide();
			}
		}
	}

	public void ShowMoreText(string[] contents, TutorialAvatar avatar, string name, TutorialBoxPosition position = TutorialBoxPosition.Bot)
	{
		contentArray = contents;
		// Starts at 1 because entry 0 is shown right here.
		contentIndex = 1;
		Show(contents[0], avatar, name, position);
	}

	public void Show(string content, TutorialAvatar avatar, string name, TutorialBoxPosition position = TutorialBoxPosition.Bot)
	{
		isShow = false;
		txtContent.text = content;
		txtName.text = name;
		// The avatar enum's integer value is used as the array index, so the array needs an entry
		// for every value.
		this.avatar.sprite = listAvatarSprite[(int)avatar];

		HideContentUI(false);
		gameObject.SetActive(true);

        // GetPosition runs before the tween starts, because the anchors it sets change what the
        // target Y means.
        rectTransform.DOAnchorPosY(GetPosition(position), 0.4f, false).OnComplete(ShowContentUI);
	}

	public void ShowNext(string content)
	{
		HideContentUI(true, ShowContentUI);
		txtContent.text = content;
	}

	public void Hide()
	{
		HideContentUI(true, () =>
		{
            // The callback runs when the slide starts, not when it finishes, and it is cleared so
            // it fires only once.
            rectTransform.DOAnchorPosY(DISAPPEAR_POS_Y, 0.3f, false).OnComplete(()=>
			    gameObject.SetActive(false));
			if (actionCallback != null)
			{
				actionCallback();
				actionCallback = null;
			}
		});
	}

	public void ShowContentUI()
	{
        rectTransform.DOSizeDelta(normalSize, 0.4f, false).OnComplete(() =>
		{
			txtContent.gameObject.SetActive(true);
			txtContinue.gameObject.SetActive(true);
		});
		// Looked up by method name as a string, so renaming EnableShow breaks this call.
		Invoke("EnableShow", 1.5f);
	}

	void EnableShow()
	{
		isShow = true;
	}

	public void HideContentUI(bool withAnim = true, Action callback = null)
	{
		isShow = false;
		if (withAnim)
        {
            rectTransform.DOSizeDelta(smallSize, 0.3f, false).OnComplete(() =>
            {
                if (callback != null)
                    callback();
            });
        }
		else
        {
            // A zero-duration tween still runs the callback, just like the animated path.
            rectTransform.DOSizeDelta(smallSize, 0f, false).OnComplete(() =>
            {
                if (callback != null)
                    callback();
            });
        }
		txtContent.gameObject.SetActive(false);
		txtContinue.gameObject.SetActive(false);
	}

    public float GetPosition(TutorialBoxPosition position)
    {
        switch (position)
        {
            case TutorialBoxPosition.Bot:
                rectTransform.anchorMin = Vector2.zero;
                rectTransform.anchorMax = Vector2.zero;
                return APPEAR_BOT_POS_Y;
            case TutorialBoxPosition.Mid:
                rectTransform.anchorMin = Vector2.zero;
                rectTransform.anchorMax = Vector2.zero;
                return APPEAR_MID_POS_Y;
            case TutorialBoxPosition.Top:
                // Vector2.up anchors the box to the top-left corner, which is why the top position
                // is a negative Y.
                rectTransform.anchorMin = Vector2.up;
                rectTransform.anchorMax = Vector2.up;
                return APPEAR_TOP_POS_Y;
        }
        // Any other value gets the bottom Y and leaves the anchors unchanged.
        return APPEAR_BOT_POS_Y;
    }

	public void SetAction(Action callback)
	{
		actionCallback = callback;
	}
}

/*
 * Base behaviour for a popup whose parent object holds its Canvas, so showing and hiding the
 * dialog means activating or deactivating that parent. Enabling the dialog runs Show. Show either
 * tweens the panel from disappearPosition to idlePosition, tweens it from zero scale to one, or
 * plays the Animator's appear state, and the dialog stays registered as
 * AppManager.mCurrentActiveDialog until it is disabled or destroyed. Hiding runs the reverse tween
 * and then CallbackAction, which fires the action stored by hideWithAction once. The state field
 * blocks a second hide while one is already running.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class Dialog : MonoBehaviour
{
    public const string APPEAR_ANIM_NAME = "appear";
    public const string DISAPPEAR_ANIM_NAME = "disappear";
    public const string IDLE_ANIM_NAME = "idle";
    public const string DISABLE_ANIM_NAME = "disable";

	public enum State
    {
        APPEAR, IDLE, DISAPPEAR
    }

    public enum DialogAppearStyle
    {
        MoveTo, ScaleTo
    }

    /// <summary>
    /// When set, each Awake multiplies the parent's current local scale by GameModel's global scale
    /// factor.
    /// </summary>
    public bool GlobalScale = true;

    protected Animator mAnimator;

    /// <summary>
    /// One-shot action stored by hideWithAction, then run and cleared by CallbackAction when the
    /// hide tween ends.
    /// </summary>
    protected System.Action mAction;

    protected System.Action mEndAction;

    private RectTransform rectTransform;

    [Header("Use Tween")]
    public bool useTween;
    public DialogAppearStyle style;

    private Ease appearEase = Ease.OutBack;
    private Ease disappearEase = Ease.InBack;

    public Vector2 idlePosition = Vector2.zero;
    public Vector2 disappearPosition;

    /// <summary>
    /// Every tween uses this length, appear and hide alike: half a second.
    /// </summary>
    private float duration = 0.5f;

    public System.Action OnCompletedAppear;

    public State state;

    protected virtual void Awake()
    {
        if (GlobalScale)
        {
            this.transform.parent.localScale *= GameModel.Instance.GlobalScale;
        }
        rectTransform = this.GetComponent<RectTransform>();
        if (useTween == true)
        {
            // This overwrites any inspector value, so the panel's authored anchored position
            // becomes the off-screen start and idlePosition is where it settles.
            disappearPosition = rectTransform.anchoredPosition;
        }
    }

    protected virtual void Start()
    {
        if(mAnimator == null && this.GetComponent<Animator>() != null)
        {
            mAnimator = this.GetComponent<Animator>();
        }

        Init();
    }

    protected virtual void Init()
    {
    }

    public void PlayAnim(string animname)
    {
        if (mAnimator != null)
        {
            mAnimator.Play(animname);
        }
    }

    public void setAction(System.Action action)
    {
        mEndAction = action;
    }

    public virtual void hideWithAction(System.Action action)
    {
        // A dialog that is already hiding ignores further hide requests, so a double tap neither
        // replaces the pending action nor restarts the tween.
        if (state == State.DISAPPEAR)
            return;
        mAction = action;
        state = State.DISAPPEAR;
        Singleton<SoundController>.Instance.playDialogSound();
        if (useTween == true)
        {
            if (style == DialogAppearStyle.MoveTo)
                rectTransform.DOAnchorPos(disappearPosition, duration).SetEase(disappearEase).OnComplete(CallbackAction);
            else
                this.transform.DOScale(Vector3.zero, duration).SetEase(disappearEase).OnComplete(CallbackAction);
        }
        else
        {
            // This path does not call CallbackAction itself, so the stored action stays pending
            // until something calls it.
            mAnimator.Play(DISAPPEAR_ANIM_NAME);
        }
    }

    /// <summary>
    /// Works like hideWithAction but leaves mAction as it is, so the tween's CallbackAction runs
    /// whatever action is still stored, if any.
    /// </summary>
    public void Hide()
    {
        if (state == State.DISAPPEAR)
            return;
        state = State.DISAPPEAR;
        Singleton<SoundController>.Instance.playDialogSound();
        if (useTween == true)
        {
            if (style == DialogAppearStyle.MoveTo)
                rectTransform.DOAnchorPos(disappearPosition, duration).SetEase(disappearEase).OnComplete(CallbackAction);
            else
                this.transform.DOScale(Vector3.zero, duration).SetEase(disappearEase).OnComplete(CallbackAction);
        }
        else
        {
            mAnimator.Play(DISAPPEAR_ANIM_NAME);
        }
    }

    public virtual void enable()
    {
        this.transform.parent.gameObject.SetActive(true);
        Singleton<SoundController>.Instance.playDialogSound();
    }

    protected virtual void OnEnable()
    {
        // Every enabled dialog takes the current-dialog slot, replacing whichever dialog held it
        // before.
        AppManager.mCurrentActiveDialog = this;
        Show();
        state = State.IDLE;
    }

    public virtual void Show()
    {
        if (rectTransform == null)
        {
            rectTransform = this.GetComponent<RectTransform>();
        }
        state = State.IDLE;
        if (useTween == true)
        {
            if (style == DialogAppearStyle.MoveTo)
            {
                // Snapping to the start point first makes each appearance replay the full slide,
                // even if a hide tween left the panel elsewhere.
                rectTransform.anchoredPosition = disappearPosition;
                rectTransform.DOAnchorPos(idlePosition, duration).SetEase(appearEase).OnComplete(() =>
                {
                    if (OnCompletedAppear != null)
                        OnCompletedAppear();
                });
            }
            else
            {
                this.transform.localScale = Vector3.zero;
                this.transform.DOScale(Vector3.one, duration).SetEase(appearEase).OnComplete(() =>
                {
                    if (OnCompletedAppear != null)
                        OnCompletedAppear();
                });
            }
        }
        else
        {
            // The Animator is fetched here as well as in Start because Unity calls OnEnable, and
            // so the first Show, before Start.
            if (mAnimator == null && this.GetComponent<Animator>() != null)
            {
                mAnimator = this.GetComponent<Animator>();
            }
            if (mAnimator != null)
            {
                mAnimator.Play(APPEAR_ANIM_NAME);
            }
        }
    }

    public virtual void disable()
    {
        this.transform.parent.gameObject.SetActive(false);
    }

    protected virtual void OnDisable()
    {
        // The slot is cleared only if this dialog still owns it, so a dialog opened in the
        // meantime stays registered.
        if (AppManager.mCurrentActiveDialog == this)
        {
            AppManager.mCurrentActiveDialog = null;
        }

        state = State.DISAPPEAR;
    }

    public virtual void destroy()
    {
        // Unlike OnDisable, this clears the slot unconditionally. Unity destroys the parent at the
        // end of the frame, so code after this call in the same frame still runs.
        AppManager.mCurrentActiveDialog = null;
        UnityEngine.Object.Destroy(this.transform.parent.gameObject);
    }

    public bool IsActive()
    {
        return this.transform.parent.gameObject.activeSelf;
    }

    public virtual void CallbackAction()
    {
        if (mAction != null)
        {
            mAction();
            // The action is cleared after running so a later tween completion cannot fire it
            // twice.
            mAction = null;
        }
    }

    public virtual void OnTouchCloseButton()
    {
    }

    public virtual void OnTouchBackKey()
    {
        // The back key behaves like the close button unless a subclass overrides this.
        OnTouchCloseButton();
    }

    public void ChangeSortingOrder(int value)
    {
        // This needs a Canvas on the parent object, and the sorting applies to the whole dialog
        // under it.
        this.transform.parent.GetComponent<Canvas>().sortingOrder = value;
    }
    public void ChangeSortingName(string name)
    {
        this.transform.parent.GetComponent<Canvas>().sortingLayerName = name;
    }
}

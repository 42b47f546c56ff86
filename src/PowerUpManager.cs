/*
 * Scene singleton that owns the row of power-up buttons. It gives each button its index and the
 * shared description position. It shows, hides, enables and disables the buttons as a group,
 * tracks the selected one, and fades a dimming image. Once the basic tutorial is finished, it also
 * runs a hint cycle that animates each button in turn. Buttons call back into it through Instance
 * during their slides.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null before Awake and after
    /// destruction.
    /// </summary>
    private static PowerUpManager mInstance;

    public static PowerUpManager Instance { get { return mInstance; } }

    public List<BreakPiece> powerList;

    public Transform DescPosition;

    public Text DescTxt;
    public Image Black;

    [HideInInspector]
    public BreakPiece mPowerUpInSelect;

    public float TimeAlert;
    public float TimeBetween;
    public float TimeAnim;

    private int currentIndexAlert = 0;
    private BreakPiece mPowerUpInAlert = null;
    private AnchorMultiResolution anchor;
    private SpriteRenderer spriteRenderer;

    //animators
    private Animator animator;
    private Coroutine blackCoroutine;

    private Color tempColor;
    private Coroutine alertCoroutine;

    public void Init()
    {
        // Each button's index is its position in powerList, and disableAllPowerUpExceptIndex and
        // setPowerUpSelect rely on that.
        for (var i = 0; i < powerList.Count; ++i)
        {
            powerList[i].Init(DescPosition.localPosition, i);
        }
        currentIndexAlert = 0;
    }

    void Awake()
    {
        mInstance = this;
        animator = GetComponent<Animator>();
        anchor = GetComponent<AnchorMultiResolution>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        anchor.setAnchor();
    }

    public void OnDestroy()
    {
        mInstance = null;
        powerList = null;
    }

    private void removeLastBlackCoroutine()
    {
        if (blackCoroutine != null)
        {
            StopCoroutine(blackCoroutine);
            blackCoroutine = null;
        }
    }

    public void turnOnBlack()
    {
        // Any running fade is stopped first, so two fades never pull the alpha toward different
        // targets.
        removeLastBlackCoroutine();
        blackCoroutine = StartCoroutine(updateBlackAlpha(Black, 0.7f));
    }

    public void turnOffBlack()
    {
        removeLastBlackCoroutine();
        blackCoroutine = StartCoroutine(updateBlackAlpha(Black, 0f));
    }

    private IEnumerator updateBlackAlpha(Image spr, float desalpha)
    {
        // Alpha moves at 2 per second, so a fade from 0 to 0.7 takes 0.35 s. MoveTowards lands
        // exactly on the target, which lets this exact comparison end the loop.
        while (spr.color.a != desalpha)
        {
            tempColor = spr.color;
            tempColor.a = Mathf.MoveTowards(tempColor.a, desalpha, 2f * Time.smoothDeltaTime);
            spr.color = tempColor;
            yield return null;
        }
        blackCoroutine = null;
    }

    private void showDesc(string text)
    {
        DescTxt.gameObject.SetActive(true);
        DescTxt.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);

        // Arabic switches the text to right alignment; other languages keep the alignment the text
        // already has.
        if (LanguageManager.Instance.CurrentlyLoadedCulture.languageCode == "ar")
        {
            DescTxt.alignment = TextAnchor.MiddleRight;
        }

        DescTxt.text = text;
    }

    public void hideDesc()
    {
        DescTxt.gameObject.SetActive(false);
    }

    public void SetSortingLayer(string sortingLayer = "board")
    {
        spriteRenderer.sortingLayerName = sortingLayer;
        for (int i = 0; i < powerList.Count; i++)
        {
            powerList[i].changeSortingLayerName(sortingLayer);
        }
    }

    public void startTrackAlert()
    {
        // Hints run only after the basic tutorial, and every stage of the cycle checks the same
        // gate.
        if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial)
        {
            return;
        }
        // The first hint comes after TimeAlert seconds. Resetting the index after the start is
        // harmless, because the coroutine reads it only after its wait.
        alertCoroutine = StartCoroutine(updateTimeCountAlert(TimeAlert));
        currentIndexAlert = 0;
    }

    public void stopAlertCoroutine()
    {
        if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial)
        {
            return;
        }
        // alertCoroutine holds whichever wait is pending, so stopping it halts the cycle at any
        // stage. A button caught mid-hint is returned to idle.
        if (alertCoroutine != null)
        {
            StopCoroutine(alertCoroutine);
            alertCoroutine = null;
        }
        if (mPowerUpInAlert != null)
        {
            mPowerUpInAlert.resetPowerUpAnimation();
            mPowerUpInAlert = null;
        }
    }

    protected virtual void showAlert()
    {
        if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial)
        {
            return;
        }
        mPowerUpInAlert = powerList[currentIndexAlert];
        mPowerUpInAlert.alert();
        alertCoroutine = StartCoroutine(updateAlertAnim(mPowerUpInAlert, TimeAnim));
    }

    private void endAlert(BreakPiece piece)
    {
        if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial)
        {
            return;
        }
        piece.resetPowerUpAnimation();

        // Example with three buttons, TimeAlert 10, TimeBetween 1 and TimeAnim 2: hints start at
        // 10, 13 and 16 seconds. The index then wraps to 0, and the next round starts at 28.
        var timewaiting = TimeBetween;

        ++currentIndexAlert;
        if (currentIndexAlert >= powerList.Count)
        {
            timewaiting = TimeAlert;
            currentIndexAlert = 0;
        }

        alertCoroutine = StartCoroutine(updateTimeCountAlert(timewaiting));
    }

    private IEnumerator updateTimeCountAlert(float count)
    {
        yield return new WaitForSeconds(count);
        showAlert();
    }

    private IEnumerator updateAlertAnim(BreakPiece piece, float count)
    {
        yield return new WaitForSeconds(count);
        endAlert(piece);
    }

    public void setPowerUpSelect(int index)
    {
        // Indexes past the end are ignored.
        if (index >= powerList.Count)
        {
            return;
        }

        mPowerUpInSelect = powerList[index];
        showDesc(mPowerUpInSelect.mDescription);
    }

    public void cancelPowerUpSelect()
    {
        mPowerUpInSelect = null;
    }

    public void disableAllPowerUpExceptIndex(int index)
    {
        for (var i = 0; i < powerList.Count; ++i)
        {
            if (i != index)
            {
                powerList[i].gameObject.SetActive(false);
            }
        }
    }

    public void enableAllPowerUp()
    {
        for (var i = 0; i < powerList.Count; ++i)
        {
            powerList[i].gameObject.SetActive(true);
        }
    }

    public void disableTouchPowerUp(int exceptindex = -1)
    {
        for (var i = 0; i < powerList.Count; ++i)
        {
            // -1 means every button; any other value skips only that index.
            if (exceptindex == -1 || i != exceptindex)
            {
                powerList[i].disableTouch();
            }
        }
    }

    public void enableTouchPowerUp(int exceptindex = -1)
    {
        for (var i = 0; i < powerList.Count; ++i)
        {
            if (exceptindex == -1 || i != exceptindex)
            {
                powerList[i].enableTouch();
            }
        }
    }

    public void ShowPowerUp(bool isShow)
    {
        // Sets the Show parameter on this object's Animator.
        animator.SetBool("Show", isShow);
    }
}

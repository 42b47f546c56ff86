/*
 * Builds and plays the end-of-level reward panel. On Awake the panel is hidden at once and the
 * chest prefab matching the player's current chest is spawned under chestHolder. Show starts
 * ShowProgress, which scales the panel in and, after a win, reveals a coin icon and a star icon
 * one second apart, flies the coin into the chest, then flies the star into the chest's next star
 * slot. Once progress reaches starToUnlock, the panel hides and the board is flagged; otherwise
 * the chest is reparented into the play dialog. After a loss, Show moves the chest into the retry
 * dialog straight away.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EndGameRewardBehaviour : MonoBehaviour {
    private const string IS_DISAPPEAR = "IsDisappear";

    /// <summary>
    /// Set by SetupChest; Show and ShowProgress later reparent this chest's transform into the play
    /// dialog.
    /// </summary>
    public ChestUIBehaviour chestUI;

    [Space]
    [Header("Prefabs")]
    [SerializeField]
    private GameObject[] chestPrefabs;

    [Space]
    [Header("UI")]
    [SerializeField]
    private Transform holder;

    [SerializeField]
    private Transform chestHolder;

    [SerializeField]
    private Transform chestLight;

    [SerializeField]
    private Animator coinAnim;

    [SerializeField]
    private Animator starAnim;

    [SerializeField]
    private Text txtCoinNumber;

    private void Awake() {
        this.Hide(false);
        this.SetupChest();
    }

    public void SetupChest() {
        var info = PlayerDataManager.Instance.Current.currentChest;
        // The chest type's integer value must lie between 1 and chestPrefabs.Length; for example,
        // a value of 3 picks chestPrefabs[2].
        var index = (int)info.chestType - 1; // from 0-2
        var clone = Instantiate(this.chestPrefabs[index]);
        clone.transform.SetParent(this.chestHolder);
        clone.transform.localPosition = Vector3.zero;
        // 0.8 is the chest's resting scale; ShowProgress and the reparenting code restore this
        // same value.
        clone.transform.localScale = Vector3.one * 0.8f;
        this.chestUI = clone.GetComponent<ChestUIBehaviour>();

        // Passing the saved progress lets the chest show the stars already earned before this
        // level.
        this.chestUI.Setup(info.progress);

        txtCoinNumber.font = FontManager.Instance.GetFont(FontType.PoesenOne);
    }

    /// <summary>
    /// With the animation, the holder shrinks over 0.3 s and is only deactivated when the tween
    /// completes; without it, both happen in the same frame. The coin and star icons are hidden
    /// immediately in either case.
    /// </summary>
    public void Hide(bool withAnim = true) {
        if (withAnim) {
            this.holder.DOScale(0f, 0.3f).OnComplete(() => {
                this.holder.gameObject.SetActive(false);
            });
        } else {
            this.holder.transform.localScale = Vector3.zero;
            this.holder.gameObject.SetActive(false);
        }

        this.coinAnim.gameObject.SetActive(false);
        this.starAnim.gameObject.SetActive(false);
    }

    /// <summary>
    /// The coroutine starts before the branch, so the panel pops in after a loss as well; only a
    /// win goes on to the coin and star steps.
    /// </summary>
    public void Show(bool isWin = true) {
        this.StartCoroutine(this.ShowProgress(isWin));

        if (!isWin) {
            GameInstanceBehaviour.Instance.dialogPlay.txtPlay.text = GameText.Instance.TEXT_RETRY;
            GameInstanceBehaviour.Instance.dialogPlay.enable();
            GameInstanceBehaviour.Instance.dialogPlay.ShowLoseOneStar();

            // chest UI to dialog retry
            var chest = this.chestUI.transform;
            chest.transform.SetParent(GameInstanceBehaviour.Instance.dialogPlay.chestHolder);
            chest.localPosition = Vector3.zero;
            chest.localScale = Vector3.one * 0.8f;
        }
        else {
            // A won map is recorded as previousMapId, and currentMapId is cleared.
            PlayerDataManager.Instance.Current.previousMapId = PlayerDataManager.Instance.Current.currentMapId;
            PlayerDataManager.Instance.Current.currentMapId = string.Empty;
        }
    }

    /// <summary>
    /// The icons and chest start at zero scale so their DOScale calls grow them in. The chest pops
    /// to 0.8 only after the holder's 0.3 s scale-in completes.
    /// </summary>
    private IEnumerator ShowProgress(bool isWin) {
        // A single WaitForSeconds instance is reused for every one-second pause below.
        var waitTime = new WaitForSeconds(1f);
        this.txtCoinNumber.text = GameInstanceBehaviour.Instance.scoreBar.coinNumber.text;
        this.holder.gameObject.SetActive(true);
        this.coinAnim.gameObject.SetActive(false);
        this.starAnim.gameObject.SetActive(false);

        this.coinAnim.transform.localScale = Vector3.zero;
        this.starAnim.transform.localScale = Vector3.zero;
        this.chestUI.transform.localScale = Vector2.zero;

        this.holder.DOScale(1f, 0.3f).OnComplete(() => {
            Singleton<SoundController>.Instance.playSound(32, false);
            this.chestUI.transform.DOScale(0.8f, 0.3f).SetEase(Ease.OutBack);
        });

        // Timeline after a win: the coin appears at about 1 s, the star at 2 s, the coin flies at
        // 3 s and the star at 4 s, then there is a 1.5 s pause before the unlock check.
        if (isWin) {
            yield return waitTime;
            this.coinAnim.gameObject.SetActive(true);
            this.coinAnim.transform.DOScale(1f, 0.3f);

            yield return waitTime;
            this.starAnim.gameObject.SetActive(true);
            this.starAnim.transform.DOScale(1f, 0.3f);

            yield return waitTime;

            this.AddCoinToInventory();

            yield return waitTime;

            this.AddOneStarToInventory();

            yield return new WaitForSeconds(1.5f);

            var info = PlayerDataManager.Instance.Current.currentChest;
            // Progress has already been incremented by AddOneStarToInventory, so reaching
            // starToUnlock here means this level's star completed the chest.
            if (info.progress >= info.starToUnlock) {
                this.Hide(true);
                GameInstanceBehaviour.Instance.boardInstance.IsFinishShowReward = true;
            }
            else {
                GameInstanceBehaviour.Instance.dialogPlay.enable();
                var chest = this.chestUI.transform;
                chest.transform.SetParent(GameInstanceBehaviour.Instance.dialogPlay.chestHolder);
                chest.localPosition = Vector3.zero;
                chest.localScale = Vector3.one * 0.8f;
            }
        }
    }

    /// <summary>
    /// Progress is incremented first, so progress - 1 is the slot just earned; going from 2 to 3
    /// targets stars[2]. The Animator is disabled so it cannot override the tweened transform.
    /// OnCollectStar is posted immediately, before the 0.5 s flight ends.
    /// </summary>
    public void AddOneStarToInventory() {
        var info = PlayerDataManager.Instance.Current.currentChest;
        info.progress++; // increase

        var destination = this.chestUI.stars[info.progress - 1].transform.position;
        this.starAnim.enabled = false;
        this.starAnim.transform.DOScale(0.3f, 0.5f).SetEase(Ease.OutBack);
        this.starAnim.transform.DOMove(destination, 0.5f).OnComplete(() => {
            Singleton<SoundController>.Instance.playSound(1, false);
            this.starAnim.gameObject.SetActive(false);
            this.chestUI.ShowStarAnimationAt(info.progress - 1);

            // A completed chest gets its light popped from zero to 3.3 scale.
            if (info.progress >= info.starToUnlock) {
                this.chestLight.transform.localScale = Vector3.zero;
                this.chestLight.gameObject.SetActive(true);
                this.chestLight.transform.DOScale(3.3f, 0.4f).SetEase(Ease.OutBack);
            }

            // The chest holder pulses to 1.2 and back to 1 to acknowledge the arrival.
            this.chestHolder.transform.DOScale(1.2f, 0.3f).OnComplete(() => {
                this.chestHolder.transform.DOScale(1f, 0.2f);
            });
        });

        EventDispatcher.Instance.PostEvent(EventID.OnCollectStar);
    }

    /// <summary>
    /// The coin shrinks while moving to the chest over 0.5 s. On arrival, the score bar's coin text
    /// is parsed and added to the chest's coinBonus. If the text does not parse, the exception is
    /// logged and coinBonus stays unchanged.
    /// </summary>
    public void AddCoinToInventory() {
        this.coinAnim.enabled = false;
        this.coinAnim.transform.DOScale(0f, 0.5f).SetEase(Ease.InBack);
        this.coinAnim.transform.DOMove(this.chestHolder.transform.position, 0.5f).OnComplete(() => {
            Singleton<SoundController>.Instance.playSound(0, false);
            this.chestHolder.transform.DOScale(1.2f, 0.3f).OnComplete(() => {
                this.chestHolder.transform.DOScale(1f, 0.2f);
            });

            try {
                PlayerDataManager.Instance.Current.currentChest.coinBonus += int.Parse(GameInstanceBehaviour.Instance.scoreBar.coinNumber.text);
            }
            catch (System.Exception e) {
                Debug.Log("AddCoinToInventory: " + e);
            }
        });
    }
}

/*
 * Drives the end-of-level experience bar. Init reads the player's level and experience, wires the
 * star, bar and effect children, then starts a chain of coroutines: wait for the appear animation,
 * enable up to three stars 0.5 s apart, and fly each star to the bar's end, where it adds 5 score.
 * Update moves currentScore toward scoreToReach each frame and resizes the bar. When filling
 * stops, checkLevelUp either levels up and feeds carried-over score into the new level, or plays a
 * disappear animation and invokes the finish callback. The coroutines coordinate through shared
 * fields such as isStartAddScore, StarFinish and remainScore.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class EndProgressBehaviour : SpineAnimationBehaviour {
    public Transform bar;

    private Transform scale;
    private Transform last;

    private SpineAnimationBehaviour effect;

    private SpineAnimationBehaviour[] starArr;

    public BitmapNumber txtlevel;

    public float speed;
    public Color RUN_COLOR;
    /// <summary>
    /// Full bar width used by updateScoreBar to place the bar's end piece.
    /// </summary>
    public float scaleW;
    /// <summary>
    /// Width of the end piece; half of it is added as an offset to the end piece's x position.
    /// </summary>
    public float lastW;

    private float currentScaleRate;
    private float currentX;

    private int userLevel;

    private float currentScore;

    /// <summary>
    /// Score that overflowed TotalScore in addScore; it is carried into the next level after a
    /// level-up.
    /// </summary>
    private float remainScore;
    private float scoreToReach;
    private float TotalScore;

    private int numOfStar;

    private float ParentScaleRate;
    private Vector3 StarScale = new Vector3(0.5f, 0.5f, 0.5f);

    private Vector3 position;

    private bool isStartAddScore;

    private bool isEffectOn;

    private Coroutine colorBackCoroutine;

    private Color OriginalColor;

    private SpriteRenderer scaleRenderer;
    private SpriteRenderer lastRenderer;

    private UnityAction mFinishAction;

    /// <summary>
    /// Loop index stored as a field, shared by every star loop in this class.
    /// </summary>
    private int tempStarArrIndex;

    /// <summary>
    /// Counts stars that have landed; the last one to land starts addScoreProcess.
    /// </summary>
    private int StarFinish;

    /// <summary>
    /// Starts at 0 and is incremented per landed star, so each star plays the next sound id.
    /// </summary>
    private int starsoundindex;

    private bool isLevelUp;

    /// <summary>
    /// Lerp here is a linear step of speed per frame, clamped to the target; with score 10, target
    /// 15 and speed 2, the values run 12, 14, 15. The clamp makes the exact equality check
    /// reachable.
    /// </summary>
    void Update() {
        if (isStartAddScore) {
            currentScore = Lerp(currentScore, scoreToReach, speed);
            updateScoreBar(currentScore, TotalScore);

            if (currentScore == scoreToReach) {
                isStartAddScore = false;

                clearColor(scaleRenderer, lastRenderer);

                disappearEffect(effect);
                isEffectOn = false;
            }
        }
    }

    /// <summary>
    /// TotalScore is taken from levelConfig[userlevel - 1], so level 1 uses index 0. Starting
    /// scoreToReach equal to currentScore keeps the bar still until a star adds score.
    /// </summary>
    public void Init(int userlevel, int userexp, int numofstarachieve, UnityAction action) {
        Init();

        setAnim("Level_Normal_Appear", false);

        userLevel = userlevel;
        currentScore = userexp;
        scoreToReach = currentScore;
        numOfStar = numofstarachieve;
        mFinishAction = action;
        TotalScore = GameModel.Instance.levelConfig[userlevel - 1];
        remainScore = 0;

        ParentScaleRate = 1;

        ParentScaleRate = getParentScale(transform, ParentScaleRate);

        createEndComponent();

        StartCoroutine(appearAnimProcess());
    }

    private void InitCatAnim(SpineAnimationBehaviour anim) {
        anim.resetAnimation();
        anim.setAnim(GameModel.Instance.catAnimName[UnityEngine.Random.Range(0, GameModel.Instance.catAnimName.Length)], true);
        anim.setSkin(GameModel.Instance.catSkinName[UnityEngine.Random.Range(0, GameModel.Instance.catSkinName.Length)], false);
    }

    private void createEndComponent() {
        // Child 1 of this object must hold the three star children, and bar must have the fill at
        // child 0 and the end piece at child 1.
        Transform star = transform.GetChild(1);

        star.localScale *= GameModel.Instance.GlobalScale;

        starArr = new SpineAnimationBehaviour[] {
            star.GetChild(0).GetComponent<SpineAnimationBehaviour>(),
            star.GetChild(1).GetComponent<SpineAnimationBehaviour>(),
            star.GetChild(2).GetComponent<SpineAnimationBehaviour>()
        };

        disableAllStar(starArr);

        scale = bar.GetChild(0);
        last = bar.GetChild(1);

        // The fill's SpriteRenderer sits on the scale transform's first child, while the end
        // piece's renderer sits on the end piece itself.
        scaleRenderer = scale.GetChild(0).GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
        lastRenderer = last.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;

        effect = last.GetChild(0).GetComponent<SpineAnimationBehaviour>();

        effect.Init();
        effect.setAnim("None", false);

        txtlevel.transform.localPosition = Vector3.zero;
        txtlevel.InitDefault();
        updateLevelText(userLevel);

        isStartAddScore = false;
        isEffectOn = false;

        // Captured before any activeColor call, so it is the colour that clearColor fades back to.
        OriginalColor = lastRenderer.color;

        updateScoreBar(currentScore, TotalScore);
    }

    private IEnumerator appearAnimProcess() {
        while (!IsEndOfAnimation()) {
            yield return null;
        }

        resetAnimation();
        setAnim("Level_Normal_Idle", true);

        // Clamped to the three stars that exist, to keep the index loops in range.
        if (numOfStar > starArr.Length) {
            numOfStar = starArr.Length;
        }

        StartCoroutine(updateEnableStar(starArr, numOfStar));
    }

    private IEnumerator updateEnableStar(SpineAnimationBehaviour[] stararr, int numofstar) {

        for (tempStarArrIndex = 0; tempStarArrIndex < numofstar; tempStarArrIndex++) {
            stararr[tempStarArrIndex].gameObject.SetActive(true);
            stararr[tempStarArrIndex].Init();
            Singleton<SoundController>.Instance.playSound(36, false);
            yield return new WaitForSeconds(0.5f);
        }

        StartCoroutine(updateAnimStar(stararr, numofstar));
    }

    /// <summary>
    /// For each star still animating, it yields one frame before moving on to the next.
    /// </summary>
    private IEnumerator updateAnimStar(SpineAnimationBehaviour[] stararr, int numofstar) {

        for (tempStarArrIndex = 0; tempStarArrIndex < numofstar; tempStarArrIndex++) {
            if (!stararr[tempStarArrIndex].IsEndOfAnimation()) {
                yield return null;
            }
        }

        StartCoroutine(updateFlyStar(stararr, numofstar));
    }

    /// <summary>
    /// Each star flies toward last.position as it stands at launch. When there are no stars, no
    /// updateSingleStar runs, so addScoreProcess is started here instead.
    /// </summary>
    private IEnumerator updateFlyStar(SpineAnimationBehaviour[] stararr, int numofstar) {

        for (tempStarArrIndex = 0; tempStarArrIndex < numofstar; tempStarArrIndex++) {
            stararr[tempStarArrIndex].setAnim("Star_fly", true);
            Singleton<SoundController>.Instance.playSound(32, false);
            StartCoroutine(updateSingleStar(stararr[tempStarArrIndex], last.position, numofstar));
            yield return new WaitForSeconds(0.5f);
        }

        if (numofstar <= 0) {
            StartCoroutine(addScoreProcess());
        }
    }

    /// <summary>
    /// The star moves 10 world units per second while its scale eases toward StarScale. MoveTowards
    /// lands exactly on des, which ends the loop.
    /// </summary>
    private IEnumerator updateSingleStar(SpineAnimationBehaviour star, Vector3 des, int numofstar) {
        while (star.transform.position != des) {
            star.transform.position = Vector3.MoveTowards(star.transform.position, des, 10 * Time.smoothDeltaTime);
            star.transform.localScale = Vector3.Lerp(star.transform.localScale, StarScale, 10 * Time.smoothDeltaTime);
            yield return null;
        }

        Singleton<SoundController>.Instance.playSound(starsoundindex, false);
        starsoundindex++;

        star.gameObject.SetActive(false);

        addScore(5);

        StarFinish++;

        if (StarFinish >= numofstar) {
            StartCoroutine(addScoreProcess());
        }
    }

    /// <summary>
    /// Waits until Update has finished filling the bar toward scoreToReach.
    /// </summary>
    private IEnumerator addScoreProcess() {
        while (isStartAddScore) {
            yield return null;
        }

        checkLevelUp();
    }

    private void checkLevelUp() {
        // Exact equality holds when the bar is full, because addScore clamps scoreToReach to
        // TotalScore and Lerp clamps to scoreToReach. Levels stop advancing once userLevel reaches
        // 11.
        if (currentScore == TotalScore && userLevel < 11) {
            Singleton<SoundController>.Instance.playSound(40, false);

            // Remembered so the later disappear uses the level-up animation rather than the normal
            // one.
            isLevelUp = true;
            //next level
            userLevel++;
            //reset current score
            currentScore = 0;

            scoreToReach = 0;

            //update new total score
            TotalScore = GameModel.Instance.levelConfig[userLevel - 1];

            updateScoreBar(currentScore, TotalScore);
            updateLevelText(userLevel);

            resetAnimation();
            setAnim("Level_LevelUp_Appear", false);
            // Moves the bar to the world origin.
            bar.position = Vector3.zero;
            StartCoroutine(updateLevelUpAnim());
        }
        else {
            if (!isLevelUp) {
                resetAnimation();
                setAnim("Level_Normal_Disppear", false);
                StartCoroutine(updateDisappearNormalAnim());
            }
            else {
                resetAnimation();
                setAnim("Level_LevelUp_Disappear", false);
                StartCoroutine(updateDisappearLevelUpAnim());
            }
        }
    }

    private IEnumerator updateDisappearNormalAnim() {
        while (!IsEndOfAnimation()) {
            yield return null;
        }

        yield return new WaitForSeconds(0f);

        end();
    }

    private IEnumerator updateLevelUpAnim() {
        while (!IsEndOfAnimation()) {
            yield return null;
        }

        clearEventAction();

        resetAnimation();
        setAnim("Level_LevelUp_Idle", true);

        StartCoroutine(updateIdleLevelUpAnim());
    }

    /// <summary>
    /// Leftover score is added to the new level and goes through addScoreProcess again, which can
    /// trigger another level-up. With TotalScore 100, score 98 and three stars, remainScore ends at
    /// 3 + 5 + 5 = 13 and the new level starts filling toward 13. The int cast drops any fraction.
    /// </summary>
    private IEnumerator updateIdleLevelUpAnim() {
        yield return new WaitForSeconds(0f);

        if (remainScore > 0) {
            int tempremainScore = (int)remainScore;
            remainScore = 0;
            addScore(tempremainScore);
            StartCoroutine(addScoreProcess());
        }
        else {
            resetAnimation();
            setAnim("Level_LevelUp_Disappear", false);
            StartCoroutine(updateDisappearLevelUpAnim());
        }
    }

    private IEnumerator updateDisappearLevelUpAnim() {
        yield return new WaitForSeconds(1.5f);
        end();
    }

    /// <summary>
    /// The object is deactivated before the callback runs, and mFinishAction must be set by Init.
    /// </summary>
    private void end() {
        gameObject.SetActive(false);

        mFinishAction();
    }

    /// <summary>
    /// Overflow past TotalScore is moved into remainScore, so scoreToReach never exceeds the bar.
    /// The run colour and effect are switched on only once per fill.
    /// </summary>
    private void addScore(int score) {
        scoreToReach += score;

        if (scoreToReach > TotalScore) {
            remainScore += scoreToReach - TotalScore;
            scoreToReach = TotalScore;
        }

        if (!isEffectOn) {
            activeColor(ref scaleRenderer, ref lastRenderer);
            turnOnEffect(effect);
            isEffectOn = true;
        }

        isStartAddScore = true;
    }

    /// <summary>
    /// The fill's x scale is the fraction current/total, and the end piece follows it. With current
    /// 50, total 100, scaleW 4 and lastW 0.5, the scale is 0.5 and x is 0.5 * 4 + 0.25 = 2.25.
    /// </summary>
    private void updateScoreBar(float current, float total) {
        currentScaleRate = current / total;

        position = scale.localScale;
        position.x = currentScaleRate;
        scale.localScale = position;

        currentX = (currentScaleRate * scaleW) + (lastW / 2f);

        position = last.localPosition;
        position.x = currentX;
        last.localPosition = position;
    }

    private void updateLevelText(int level) {
        txtlevel.setValue(level);
    }

    /// <summary>
    /// Multiplies localScale.x up the hierarchy recursively until reaching a transform with no
    /// parent.
    /// </summary>
    private float getParentScale(Transform tran, float scale) {
        scale *= tran.localScale.x;

        return (tran.parent != null) ? getParentScale(tran.parent, scale) : scale;
    }

    private float Lerp(float from, float to, float spd) {
        from += spd;

        if (from > to) {
            from = to;
        }

        return from;
    }

    private void turnOnEffect(SpineAnimationBehaviour eff) {
        eff.resetAnimation();
        eff.setAnim("Light_Scorebar_Run", true);
    }

    private void disappearEffect(SpineAnimationBehaviour eff) {
        eff.resetAnimation();
        eff.setAnim("Light_Scorebar_Disapear", false);
    }

    private void disableAllStar(SpineAnimationBehaviour[] arr) {
        for (int i = 0; i < arr.Length; i++) {
            arr[i].gameObject.SetActive(false);
        }
    }

    private void enableStar(SpineAnimationBehaviour[] arr, int numofstar) {
        for (tempStarArrIndex = 0; tempStarArrIndex < numofstar; tempStarArrIndex++) {
            arr[tempStarArrIndex].gameObject.SetActive(true);
        }
    }

    private void flyStar(SpineAnimationBehaviour[] arr, int numofstar) {
        for (tempStarArrIndex = 0; tempStarArrIndex < numofstar; tempStarArrIndex++) {
            arr[tempStarArrIndex].setAnim("Star_fly", true);
        }
    }

    /// <summary>
    /// Stops any running fade-back so it does not pull the colours away from RUN_COLOR while the
    /// bar fills.
    /// </summary>
    private void activeColor(ref SpriteRenderer scaleren, ref SpriteRenderer lastren) {
        scaleren.color = RUN_COLOR;
        lastren.color = RUN_COLOR;

        if (colorBackCoroutine != null) {
            StopCoroutine(colorBackCoroutine);
            colorBackCoroutine = null;
        }
    }

    private void clearColor(SpriteRenderer scaleren, SpriteRenderer lastren) {
        colorBackCoroutine = StartCoroutine(updateClearColor(scaleren, lastren));
    }

    /// <summary>
    /// Each frame moves the colours a Time.smoothDeltaTime fraction toward OriginalColor, and
    /// continues while either renderer still differs from it.
    /// </summary>
    private IEnumerator updateClearColor(SpriteRenderer scaleren, SpriteRenderer lastren) {
        while (scaleren.color != OriginalColor || lastren.color != OriginalColor) {
            scaleren.color = Color.Lerp(scaleren.color, OriginalColor, Time.smoothDeltaTime);
            lastren.color = Color.Lerp(scaleren.color, OriginalColor, Time.smoothDeltaTime);
            yield return null;
        }
    }

}

/*
 * Animates a score progress bar against milestones given as vectors, where x is the score
 * threshold, y is the exp reward, and the last x is the total. addScore raises a target capped at
 * the total. Update steps the current score toward that target at a rising speed, scales the bar's
 * x to the filled fraction and checks the next milestone. Passing a milestone plays a sound,
 * awards exp, hides its side marker, plays the coin reach animation and shows the next bonus.
 * InitScoreBar must run before addScore.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
public class ScoreBarBehaviour : MonoBehaviour
{

    public Transform scale;

    SkeletonGraphic e;

    public SkeletonGraphic coinEffect;
    const string IDLE_ANIM = "coin_idle";
    const string REACH_ANIM = "coin_reach";

    public GameObject[] sideArr;

    public Text coinNumber;
    int[] coinBonus;

    public float speed = 0;
    public float acceleration = 0;
    public float maxspeed = 1;

    /// <summary>
    /// Milestones are checked in list order, and at most one per frame.
    /// </summary>
    List<Vector2> scoreList;
    float scaleW = 0, lastW = 0;
    float currentScaleRate = 0;
    float currentX = 0;

    public Color RUN_COLOR = new Color(1f, 1f, 1f, 1f);

    float currentScore = 0;
    float scoreToReach = 0;
    float TotalScore = 0;

    float ParentScaleRate;

    Vector3 position;

    int currentMileStoneCheck = 0;

    bool isStartAddScore = false;
    bool isEffectOn = false;

    public RectTransform rightPoint; // coin effect spawn from here.

    Coroutine colorBackCoroutine;

    Color OriginalColor;
    Image scaleRenderer;

    Vector2 vec;

    // Update is called once per frame
    void Update()
    {
        if (isStartAddScore)
        {
            // This Lerp adds speed and clamps at the target, so the score moves in fixed steps;
            // for example 90 toward 100 at speed 15 gives exactly 100, which lets the equality
            // test below end the run.
            currentScore = Lerp(currentScore, scoreToReach, speed);
            currentScaleRate = currentScore / TotalScore;
            updateScoreBar();
            updateSpeed();
            // If one step crosses two thresholds, the second milestone fires on the next frame.
            currentMileStoneCheck = checkMileStonePass(scoreList, currentMileStoneCheck, currentScore);
            if (currentScore == scoreToReach)
            {
                speed = 0;
                isStartAddScore = false;
                isEffectOn = false;
            }
        }
        coinEffect.transform.position = rightPoint.position;
    }

    public void InitScoreBar(List<Vector2> list)
    {
        scoreList = new List<Vector2>();

        for (int i = 0; i < list.Count; i++)
        {
            scoreList.Add(list[i]);
        }

        if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial)
        {
            for (int i = 0; i < scoreList.Count; i++)
            {
                // Before the basic tutorial is finished, the whole vector is halved, so both the
                // threshold and the exp change; for example (200, 40) becomes (100, 20).
                scoreList[i] = scoreList[i] * 0.5f;
            }
        }

        currentScore = 0;
        scoreToReach = 0;
        currentScaleRate = 0;
        // An empty list throws here, and TotalScore is later the divisor for the bar fraction.
        TotalScore = scoreList[scoreList.Count - 1].x;

        ParentScaleRate = 1;

        scaleRenderer = scale.GetComponent<Image>();
        // ParentScaleRate is fixed at 1, so scaleW equals the bar's rect width.
        scaleW = scaleRenderer.rectTransform.rect.size.x / ParentScaleRate;

        scale.localScale = new Vector3(0, 1, 1);
        currentMileStoneCheck = 0;

        isStartAddScore = false;
        isEffectOn = false;

        coinEffect.AnimationState.SetAnimation(0, IDLE_ANIM, true);

        // original color of scale bar.
        OriginalColor = scaleRenderer.color;

        updateScoreBar();
        InitSideCoin(scoreList);

        // coinNumber shows the bonus of the next milestone; after the fourth milestone the text no
        // longer changes.
        coinBonus = new int[] { 5, 10, 15, 20 };
        coinNumber.text = coinBonus[0].ToString();
    }

    void InitSideCoin(List<Vector2> list)
    {
        // The markers are moved only when there is one per milestone; otherwise they keep their
        // current positions.
        if (list.Count != sideArr.Length)
            return;

        Vector3 point;
        for (int i = 0; i < list.Count; i++)
        {
            point = sideArr[i].transform.localPosition;
            // Maps the threshold fraction to an x centred on the bar and shifts each marker 5 more
            // units left; for example, a threshold of 500 out of 1000 on a width of 400 at i=1
            // gives 0*400 − 5 = −5.
            point.x = (list[i].x / TotalScore - 0.5f) * (scaleW + lastW) - i * 5;
            sideArr[i].transform.localPosition = point;
        }
    }

    void ReachCoinEffect()
    {
        coinEffect.AnimationState.SetAnimation(0, REACH_ANIM, false);
        coinEffect.AnimationState.AddAnimation(0, IDLE_ANIM, true, 0);
    }

    public void addScore(int score)
    {
        scoreToReach += score;
        if (scoreToReach > TotalScore)
        {
            scoreToReach = TotalScore;
        }

        if (!isEffectOn)
        {
            activeColor(scaleRenderer);
            isEffectOn = true;
        }

        isStartAddScore = true;
    }

    void updateScoreBar()
    {
        position = scale.localScale;
        position.x = currentScaleRate;

        scale.localScale = position;
    }

    void updateSpeed()
    {
        if (speed < maxspeed)
        {
            speed += acceleration;
        }
        else
        {
            speed = maxspeed;
        }
    }

    int checkMileStonePass(List<Vector2> list, int index, float point)
    {
        if (index >= list.Count)
            return index;

        vec = list[index];

        if (point >= vec.x)
        {
            // The sound ID equals the milestone index.
            Singleton<SoundController>.Instance.playSound(index); // index:0,1,2,3
            MonoSingleton<GameInstanceBehaviour>.Instance.setExpEarn((int)vec.y);
            // sideArr is indexed with the milestone index, so it needs one entry for each
            // milestone.
            achieveStar(sideArr[index]);
            if (index + 1 < coinBonus.Length)
                coinNumber.text = coinBonus[index + 1].ToString();
            index++;
        }

        return index;
    }

    public bool IsScoreBarMax()
    {
        return scoreToReach >= TotalScore;
    }

    /// <summary>
    /// Multiplies localScale.x up the hierarchy recursively; for example 0.5 under a parent at 2
    /// gives 1.
    /// </summary>
    float getParentScale(Transform tran, float scale)
    {
        scale *= tran.localScale.x;
        if (tran.parent != null)
        {
            return getParentScale(tran.parent, scale);
        }
        else
        {
            return scale;
        }
    }

    float Lerp(float from, float to, float spd)
    {
        from += spd;

        if (from > to)
        {
            from = to;
        }
        return from;
    }

    void turnOnEffect(SpineAnimationBehaviour eff)
    {
        eff.resetAnimation();
        eff.setAnim("Light_Scorebar_Run", true, 0);
    }

    void disappearEffect(SpineAnimationBehaviour eff)
    {
        eff.resetAnimation();
        eff.setAnim("Light_Scorebar_Disapear", false, 0);
    }

    void achieveStar(GameObject star)
    {
        star.SetActive(false);
        ReachCoinEffect();
    }

    void activeColor(Image scaleren)
    {
        // Set scale bar to run color.
        scaleren.color = RUN_COLOR;

        // Stop back to original color coroutine.
        if (colorBackCoroutine != null)
        {
            StopCoroutine(colorBackCoroutine);
            colorBackCoroutine = null;
        }
    }

    void clearColor(Image scaleren, Image lastren)
    {
        colorBackCoroutine = StartCoroutine(updateClearColor(scaleren));
    }

    IEnumerator updateClearColor(Image scaleren)
    {
        while (scaleren.color != OriginalColor)
        {
            // Each frame closes a share of the remaining color gap equal to smoothDeltaTime.
            scaleren.color = Color.Lerp(scaleren.color, OriginalColor, Time.smoothDeltaTime);
            yield return null;
        }
    }
}

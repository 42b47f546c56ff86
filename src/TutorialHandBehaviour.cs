/*
 * Shows a pointing hand for tutorials. It has two modes: an Animator-driven press at one spot, or
 * a drag from one point to another that repeats until SetCompleteTutorial is called. Hide stops
 * any running drag and fades the hand out.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class TutorialHandBehaviour : MonoBehaviour
{
    [Header("UI Element")]
    [SerializeField]
    private RectTransform rectTransform;
    [SerializeField]
    private Image imageHand;
    [SerializeField]
    private Animator animator;

    [SerializeField]
    private Sprite handImageNormal;

    [SerializeField]
    private Sprite handImagePressed;

    public bool isComplete;

    private void Awake()
    {
        // This scales the hand once, on top of whatever scale it already has.
        transform.localScale *= GameModel.Instance.GlobalScale;
    }

    public void ShowTutorialPress(Vector3 position)
    {
        gameObject.SetActive(true);
        animator.enabled = true;
        transform.position = position;
        imageHand.DOFade(1f,0.3f);
    }

    public void ShowTutorialDrag(Vector3 startPos, Vector3 endPos, bool isFirstLoop = true, float time = 1f)
    {
        gameObject.SetActive(true);
        imageHand.DOFade(1f, 0.3f);
        // When isFirstLoop is false, the Animator state and the isComplete flag are left as they
        // are.
        if (isFirstLoop)
        {
            animator.enabled = false;
            isComplete = false;
        }
        StartCoroutine(_ShowTutorialDrag(startPos, endPos, time));
    }

    /// <summary>
    /// With the default time of 1, one cycle takes 0.4 + 1 + 0.4 + 1 = 2.8 seconds. Each repeat
    /// nests another run of this coroutine.
    /// </summary>
    IEnumerator _ShowTutorialDrag(Vector3 startPos, Vector3 endPos, float time = 1f)
    {
        transform.position = startPos;
        imageHand.sprite = handImageNormal;
        yield return new WaitForSeconds(0.4f);
        imageHand.sprite = handImagePressed;
        transform.DOMove(endPos, time);
        yield return new WaitForSeconds(time);
        imageHand.sprite = handImageNormal;
        yield return new WaitForSeconds(0.4f);
        // This is checked after each full drag, so the current cycle finishes before the loop
        // stops.
        if (!isComplete)
        {
            yield return new WaitForSeconds(1f);
            yield return _ShowTutorialDrag(startPos, endPos, time);
        }
    }

    public void Hide()
    {
        StopAllCoroutines();
        imageHand.DOFade(0f, 0.3f).OnComplete(() => gameObject.SetActive(false));
    }

    public void SetCompleteTutorial()
    {
        isComplete = true;
        // Hide is called by its string name after one second.
        Invoke("Hide", 1f);
    }
}

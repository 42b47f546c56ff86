/*
 * Plays the Spine animations of a chest reward UI: a one-shot appear animation followed by a
 * looping idle, and looping star animations on filled progress slots.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class ChestUIBehaviour : MonoBehaviour
{
    [SerializeField]
    private SkeletonGraphic chestSpine;
    public SkeletonGraphic[] stars;


    // Start is called before the first frame update
    void Start()
    {
    }

    public void ShowAppearAnim()
    {
        chestSpine.AnimationState.SetAnimation(0, "chest_appear", false);
        chestSpine.AnimationState.AddAnimation(0, "chest_idle", true, 0);
    }

    /// <summary>
    /// Lights the first progress stars; progress must not exceed the length of the stars array.
    /// </summary>
    public void Setup(int progress)
    {
        for (int i = 0; i < progress; i++)
        {
            stars[i].AnimationState.SetAnimation(0, "star", true);
        }
    }

    public void ShowStarAnimationAt(int index)
    {
        stars[index].AnimationState.SetAnimation(0, "star", true);
    }
}

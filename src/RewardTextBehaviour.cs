/*
 * Shows one of three chain-reward text animations and hides itself once Update sees that the
 * animation has ended.
 */
using UnityEngine;

public class RewardTextBehaviour : SpineAnimationBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    public void show(int chaincount)
    {
        gameObject.SetActive(true);
        // Examples: a chain of 4 shows Ameowzing, 5 or 6 shows Talent, and 7 or more shows
        // Purrfect.
        if (chaincount < 5)
            setAnim("RewardText_Ameowzing");
        else if (chaincount < 7)
            setAnim("RewardText_Talent");
        else
            setAnim("RewardText_Purrfect");
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (IsEndOfAnimation())
        {
            hide();
        }
    }
}

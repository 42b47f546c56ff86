/*
 * Tracks jelly on one board tile. The first child object shows whether jelly is present, and a
 * Spine child plays the animation for the current jelly level. Each hit lowers the level. At level
 * 0 the tile waits for the break animation to end, then removes the jelly and tells its covering
 * chocolate cat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TileBehaviour : MonoBehaviour , IHitable , ICheckHit
{
    private bool _hasJelly;

    public ChocolateCatBehaviour ChocolateCat;


    /// <summary>
    /// The setter also shows or hides child 0, so the tile's visuals follow the flag.
    /// </summary>
    public bool HasJelly
    {
        set
        {
            _hasJelly = value;
            if (_hasJelly)
            {
                transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        get { return _hasJelly; }
    }

    private int _jellyLevel;

    private SpineAnimationBehaviour _spineAnim;
    public void InitJelly(bool hasJelly, int jellyLv)
    {
        HasJelly = hasJelly;
        _jellyLevel = jellyLv;
        _spineAnim = GetComponentInChildren<SpineAnimationBehaviour>();
        _spineAnim.Init();
        PlayIdleAnim();
    }

    /// <summary>
    /// A hit that lands while the final break animation is still playing sees jelly still present,
    /// so it lowers the level below 0. PlayHitAnim then does nothing for that hit.
    /// </summary>
    public void hit()
    {
        if (_hasJelly)
        {
            _jellyLevel--;
            StartCoroutine(PlayHitAnim());
        }
    }

    private void PlayIdleAnim()
    {
        switch (_jellyLevel)
        {
            case 2:
                _spineAnim.setAnim("jelly1", true);
                break;
            case 1:
                _spineAnim.setAnim("jelly2", true);
                break;

        }
    }

    /// <summary>
    /// For example, at level 2 the first hit leaves level 1 and plays only "jelly1_2". The second
    /// hit leaves level 0, plays "jelly2_3", and clears the jelly once that animation ends.
    /// </summary>
    private IEnumerator PlayHitAnim()
    {
        switch (_jellyLevel)
        {
            case 1:
                _spineAnim.setAnim("jelly1_2", false);
                yield break;
            case 0:
                _spineAnim.setAnim("jelly2_3", false);
                break;
            default:
                yield break;
        }

        yield return new WaitUntil( () =>
        {
            return _spineAnim.IsEndOfAnimation();
        });
        HasJelly = false;  

        if (ChocolateCat != null)
        {
            ChocolateCat.DestroyCover(this);    
        }
        yield break;
        
    }
}

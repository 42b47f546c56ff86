using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Wrapper over the Spine skeleton of a board piece, an effect or a spine button: plays
/// animations on track 0, tells when the current one has ended, switches skins, sorting and
/// alpha, and runs actions on the animation's events and on its completion (onCompleteAnim).
/// Init() must be called before use (the owners do it in Awake/Start/Init).
/// </summary>
public class SpineAnimationBehaviour : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation;
    public bool isInited = false;
    public Action onCompleteAnim;

    protected bool isEndOfAnimation = false;
    private TrackEntry currentEntry;
    private Renderer meshRenderer;
    private readonly Dictionary<string, UnityAction> eventActions = new Dictionary<string, UnityAction>();

    public void Init()
    {
        if (skeletonAnimation == null)
        {
            skeletonAnimation = GetComponent<SkeletonAnimation>();
            if (skeletonAnimation == null)
            {
                skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
            }
        }
        if (skeletonAnimation == null)
        {
            Debug.LogError("[SpineAnimationBehaviour] no SkeletonAnimation on " + name);
            return;
        }
        meshRenderer = skeletonAnimation.GetComponent<MeshRenderer>();
        Spine.AnimationState state = skeletonAnimation.AnimationState;
        state.Event -= OnAnimationEvent;
        state.Event += OnAnimationEvent;
        currentEntry = state.GetCurrent(0);
        if (currentEntry != null)
        {
            Watch(currentEntry);
        }
        isEndOfAnimation = false;
        isInited = true;
    }

    /// <summary>
    /// Re-initialises the skeleton after a skin change so that the new skin's attachments show.
    /// </summary>
    public void Reload()
    {
        if (skeletonAnimation != null && skeletonAnimation.skeleton != null)
        {
            skeletonAnimation.skeleton.SetSlotsToSetupPose();
        }
    }

    /// <summary>
    /// Plays name on track 0 (after delay seconds if delay &gt; 0), replacing the current animation.
    /// </summary>
    public void setAnim(string name, bool loop = false, float delay = 0f)
    {
        if (!isInited)
        {
            Init();
        }
        if (skeletonAnimation == null)
        {
            return;
        }
        Spine.AnimationState state = skeletonAnimation.AnimationState;
        TrackEntry entry = delay > 0f ? state.AddAnimation(0, name, loop, delay) : state.SetAnimation(0, name, loop);
        isEndOfAnimation = false;
        Watch(entry);
    }

    /// <summary>
    /// Queues name after the current animation of track 0.
    /// </summary>
    public void addAnim(string name, bool loop)
    {
        if (!isInited)
        {
            Init();
        }
        if (skeletonAnimation == null)
        {
            return;
        }
        Watch(skeletonAnimation.AnimationState.AddAnimation(0, name, loop, 0f));
    }

    /// <summary>
    /// Starts watching the current animation again (end flag cleared); with toSetupPose the
    /// bones and slots go back to their setup pose first.
    /// </summary>
    public void resetAnimation(bool toSetupPose = false)
    {
        isEndOfAnimation = false;
        if (toSetupPose && skeletonAnimation != null && skeletonAnimation.skeleton != null)
        {
            skeletonAnimation.skeleton.SetToSetupPose();
        }
    }

    /// <summary>
    /// True once the current animation has played to its end (or nothing is playing).
    /// </summary>
    public bool IsEndOfAnimation()
    {
        if (!isInited || skeletonAnimation == null)
        {
            return true;
        }
        return isEndOfAnimation || skeletonAnimation.AnimationState.GetCurrent(0) == null;
    }

    /// <summary>
    /// Clears the end flag, the completion action and the event actions.
    /// </summary>
    public void ResetAll()
    {
        isEndOfAnimation = false;
        onCompleteAnim = null;
        eventActions.Clear();
    }

    public void setSkin(string skin, bool toSetupPose = false)
    {
        if (!isInited)
        {
            Init();
        }
        if (skeletonAnimation == null || skeletonAnimation.skeleton == null || string.IsNullOrEmpty(skin))
        {
            return;
        }
        skeletonAnimation.skeleton.SetSkin(skin);
        if (toSetupPose)
        {
            skeletonAnimation.skeleton.SetSlotsToSetupPose();
        }
    }

    public void setAlpha(float alpha)
    {
        if (skeletonAnimation != null && skeletonAnimation.skeleton != null)
        {
            skeletonAnimation.skeleton.A = alpha;
        }
    }

    public void setTimeScaleAnimation(float timeScale)
    {
        if (skeletonAnimation != null)
        {
            skeletonAnimation.AnimationState.TimeScale = timeScale;
        }
    }

    /// <summary>
    /// Advances the animation by time seconds at once.
    /// </summary>
    public void updateAnimation(float time)
    {
        if (skeletonAnimation != null)
        {
            skeletonAnimation.Update(time);
        }
    }

    public void changeSortingOrder(int order)
    {
        if (meshRenderer != null)
        {
            meshRenderer.sortingOrder = order;
        }
    }

    public void changeSortingLayerName(string layerName)
    {
        if (meshRenderer != null)
        {
            meshRenderer.sortingLayerName = layerName;
        }
    }

    public void changeSortingLayer(string layerName, int order)
    {
        changeSortingLayerName(layerName);
        changeSortingOrder(order);
    }

    /// <summary>
    /// Runs action each time the animation raises the event eventName.
    /// </summary>
    public void setEventAction(string eventName, UnityAction action)
    {
        eventActions[eventName] = action;
    }

    public void clearEventAction()
    {
        eventActions.Clear();
    }

    public bool HaveEventAction()
    {
        return eventActions.Count > 0;
    }

    /// <summary>
    /// Runs the action of eventName as if the animation had raised it.
    /// </summary>
    public void CallEventAnimation(string eventName)
    {
        UnityAction action;
        if (eventActions.TryGetValue(eventName, out action) && action != null)
        {
            action();
        }
    }

    private void Watch(TrackEntry entry)
    {
        if (entry == null)
        {
            return;
        }
        currentEntry = entry;
        entry.Complete += OnAnimationComplete;
    }

    private void OnAnimationComplete(TrackEntry entry)
    {
        if (entry != currentEntry)
        {
            return;
        }
        isEndOfAnimation = true;
        if (onCompleteAnim != null)
        {
            onCompleteAnim();
        }
    }

    private void OnAnimationEvent(TrackEntry entry, Spine.Event e)
    {
        if (e == null || e.Data == null)
        {
            return;
        }
        CallEventAnimation(e.Data.Name);
    }
}

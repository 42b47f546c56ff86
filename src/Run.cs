using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action later, on a small object of its own that goes away afterwards.
/// </summary>
public class Run : MonoBehaviour
{
    public static Run After(float delay, Action action)
    {
        Run run = new GameObject("Run.After").AddComponent<Run>();
        run.StartCoroutine(run.AfterProcess(delay, action));
        return run;
    }

    private IEnumerator AfterProcess(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        if (action != null)
        {
            action();
        }
        Destroy(gameObject);
    }
}

/*
 * Returns this object to the pool entry index TimeReturn seconds after each enable; disabling it
 * cancels the pending return, so a reused object restarts its timer.
 */
using System.Collections;
using UnityEngine;

public class ReturnToThePool : MonoBehaviour
{
    public float TimeReturn = 3.0f;

    [SerializeField]
    private GlobalObjectPool.objectsIndex index = GlobalObjectPool.objectsIndex.starFire;

    void OnEnable()
    {
        StartCoroutine(DoReturn());
    }
    void OnDisable()
    {
        StopAllCoroutines();
    }
    IEnumerator DoReturn()
    {
        yield return new WaitForSeconds( TimeReturn );
        Singleton<GlobalObjectPool>.Instance.returnToPool(this.gameObject, index);
    }
}

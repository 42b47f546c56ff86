/*
 * When the main camera's aspect is below 0.75, scales this object to 1.6·0.75/aspect; aspect 0.5
 * gives 2.4.
 */
using UnityEngine;

public class AutoScaleBoundary : MonoBehaviour
{
	const float designResolution = 0.75f;
	// Use this for initialization
	void Start ()
    {
        float aspect = Camera.main.aspect;
        float ratio = designResolution / aspect;
        if (ratio > 1)
        {
            this.transform.localScale = ratio * 1.6f * Vector3.one;
        }
	}
}

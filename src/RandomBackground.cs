/*
 * Puts one texture from backgroundList, chosen at random on Awake, on this mesh's material;
 * integer Random.Range excludes its upper bound.
 */
using UnityEngine;

public class RandomBackground : MonoBehaviour {

	public Texture[] backgroundList;
    private MeshRenderer meshRenderer;
    private int index;

    private void Awake()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        index = Random.Range(0, backgroundList.Length);
        meshRenderer.material.mainTexture = backgroundList[index];
	}

    private void OnDestroy()
    {
    }
}

/*
 * Behaviour whose only member is an empty Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CurrentClothPanelBehaviour : MonoBehaviour {

    void Start () {
	
	}

}

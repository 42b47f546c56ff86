/*
 * Each time this panel is enabled, it fires the "PanelBottom" trigger only if the bottom panel
 * shows without the message panel, else "PanelMessage".
 */
using UnityEngine;

public class BotPanelBehaviour : MonoBehaviour {
	public GameObject PanelBottom;
	public GameObject PanelMessage;
	Animator _animator;

	void Awake()
	{
		_animator = GetComponent<Animator> ();

	}

	void OnEnable()
	{
		if (PanelBottom.activeSelf && !PanelMessage.activeSelf) {
			_animator.SetTrigger ("PanelBottom");
		} else {
			_animator.SetTrigger ("PanelMessage");
		}
	}
}

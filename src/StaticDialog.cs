/*
 * Dialog base that publishes itself as the static Instance in Start, so Instance is unset before
 * then. It can grey out or restore every button in ButtonArr. Disabling tints the button's Image
 * gray and turns off its Button component; enabling reverses both. If the button has children, its
 * first child's Text gets the same tint.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaticDialog<T> : Dialog where T : MonoBehaviour {
  public static T Instance;

  public GameObject[] ButtonArr;

  protected override void Start() {
    base.Start();
    Instance = this as T;
  }

  public void disableAllButton() {
    for (int i = 0; i < ButtonArr.Length; ++i) {
      disableButton(ButtonArr[i]);
    }
  }

  public void enableAllButton() {
    for (int i = 0; i < ButtonArr.Length; ++i) {
      enableButton(ButtonArr[i]);
    }
  }

  /// <summary>
  /// When a child exists, that first child must carry a Text component, since its color is set
  /// without a null check.
  /// </summary>
  protected virtual void disableButton(GameObject button) {
    button.GetComponent<Image>().color = Color.gray;
    button.GetComponent<Button>().enabled = false;

    if (button.transform.childCount == 0)
      return;

    Transform transform = button.transform.GetChild(0);
    if (transform != null) {
      Text text = transform.GetComponent<Text>();
      text.color = Color.gray;
    }
  }

  protected virtual void enableButton(GameObject button) {
    button.GetComponent<Image>().color = Color.white;
    button.GetComponent<Button>().enabled = true;

    if (button.transform.childCount == 0)
      return;

    Transform transform = button.transform.GetChild(0);
    if (transform != null) {
      Text text = transform.GetComponent<Text>();
      text.color = Color.white;
    }
  }
}

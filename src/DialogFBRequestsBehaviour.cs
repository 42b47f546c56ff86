/*
 * Lists one row per message held by the Facebook social provider. Init loads the row prefab,
 * initialises each row with its message and this dialog, and parents it under the panel. Closing
 * runs a pending end action if one is set; otherwise it re-enables the play dialog of whichever
 * scene instance exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogFBRequestsBehaviour : Dialog
{
  public Text Title;
  public GameObject RequestsPanel;

  [HideInInspector]
  public List<FBRequest> Requests;

  private void Update()
  {
  }

  #region Method Public
  protected override void Init()
  {
    base.Init();
    AppManager.SafeSetText(Title, GameText.Instance.TEXT_TITLE_FB_REQUESTS);
    Title.font = FontManager.Instance.GetFont(FontType.ChaleOne);
    Requests = new List<FBRequest>();
    // With no message data the panel stays empty, and Requests stays an empty list rather than
    // null.
    if (ClassSingleton<FBSocialProvider>.Instance.MessagesData != null)
    {
      Object prefaFBRequest = Resources.Load("prefabs/simulation/FBRequest");
      for (int i = 0; i < ClassSingleton<FBSocialProvider>.Instance.MessagesData.Count; i++)
      {
        GameObject objFBRequest = Instantiate(prefaFBRequest) as GameObject;
        FBRequest fbRequest = objFBRequest.GetComponent<FBRequest>();
        fbRequest.Init(ClassSingleton<FBSocialProvider>.Instance.MessagesData[i], this);
        // SetParent keeps the world transform by default, which can change the local scale, so the
        // scale is reset to 1 to keep every row at prefab size.
        fbRequest.transform.SetParent(RequestsPanel.transform);
        fbRequest.transform.localScale = new Vector3(1, 1, 1);
        Requests.Add(fbRequest);
      }
      RequestsPanel.transform.localPosition = new Vector3(0, 0, -2);
    }
  }
  #endregion

  public override void OnTouchCloseButton()
  {
    SoundController.Instance.playButtonSound();
    hideWithAction(() => {
      destroy();
      // With no end action, control returns to the simulation's play dialog, or to the match-3 one
      // if no simulation instance exists.
      if (mEndAction == null)
      {
        if (SimulationInstanceBehaviour.Instance != null)
        {
          SimulationInstanceBehaviour.Instance.dialogPlay.enable();
        }
        else
        {
          GameInstanceBehaviour.Instance.dialogPlay.enable();
        }
      }
      else
      {
        mEndAction();
      }
      // The end action is cleared after either branch, so it can run only once.
      mEndAction = null;
    });
  }

  /// <summary>
  /// Coroutine that destroys an effect object after a delay given in seconds.
  /// </summary>
  private IEnumerator DestroyEffectAfterTime(float second, GameObject effect)
  {
    yield return new WaitForSeconds(second);
    Destroy(effect);
  }

  public void OnTouchAskFriend()
  {
    hideWithAction(() => {
      AppManager.ShowDialog("prefabs/simulation/DialogAskFriends");
    });
  }
}

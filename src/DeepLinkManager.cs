/*
 * Starts a Branch session when the component starts and opens a free-cat dialog once for each new
 * deep-link id the player clicks. The session callback stores the link's ~id in the player's
 * listRewardIdFromDeepLink. It then starts a coroutine that waits for the simulation scene before
 * opening the dialog with the latest referring link's metadata.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

public class DeepLinkManager : MonoBehaviour
{
    #region MonoBehaviour

    private void Start()
    {
        InitBranch();
    }

    #endregion

    #region Branch

    private void InitBranch()
    {
        // Debug mode is switched on only when BranchData asks to simulate fresh installs.
        if (BranchData.Instance.simulateFreshInstalls)
            Branch.setDebug();
        Branch.initSession(CallbackWithBranchUniversalObject);
    }

    public void CallbackWithBranchUniversalObject(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string error)
    {
        if (error != null)
        {
            Debug.LogError("Branch Error: " + error);
            return;
        }

        Debug.Log("universalObject: " + universalObject.ToJsonString());
        Debug.Log("linkProperties: " + linkProperties.ToJsonString());

        // Only sessions opened from a clicked link give a reward; the flag is compared as the text
        // true, ignoring case.
        if (universalObject.metadata.ContainsKey("+clicked_branch_link") && universalObject.metadata["+clicked_branch_link"].ToLower() == "true")
        {
            if (PlayerDataManager.Instance.Current.listRewardIdFromDeepLink == null)
            {
                PlayerDataManager.Instance.Current.listRewardIdFromDeepLink = new List<string>();
            }
            var reward_id = universalObject.metadata["~id"].ToString();
            // An id already in the list is ignored, so each link id opens the dialog at most once
            // for this player data.
            if (!string.IsNullOrEmpty(reward_id) && !PlayerDataManager.Instance.Current.listRewardIdFromDeepLink.Contains(reward_id))
            {
                PlayerDataManager.Instance.Current.listRewardIdFromDeepLink.Add(reward_id);
                ShowFreeCatDialog();
            }
        }
    }


    public void ShowFreeCatDialog()
    {
        StartCoroutine(_ShowFreeCatDialog());
    }

    private IEnumerator _ShowFreeCatDialog()
    {
        WaitForSeconds wait = new WaitForSeconds(1f);
        // Checks once a second until the active scene is named State_Simulation.
        while (SceneManager.GetActiveScene().name != "State_Simulation" ||
               SceneManager.GetActiveScene().name == "State_Simulation_II")
        {
            yield return wait;
        }
        // The dialog is set up from the latest referring object fetched now, not from the object
        // passed to the callback.
        BranchUniversalObject universalObject = Branch.getLatestReferringBranchUniversalObject();

        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);
        // The UI hidden just above is shown again from the dialog's close callback.
        DialogFreeCatBehaviour dialogFreeCat = AppManager.ShowDialog<DialogFreeCatBehaviour>("prefabs/simulation/DialogFreeCat", null, () =>
        {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
        });
        dialogFreeCat.Setup(universalObject.metadata);
    }

    #endregion
}

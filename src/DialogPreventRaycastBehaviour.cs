/*
 * Handles a mouse press on this collider: in either simulation scene, when a donate box is open,
 * the press cancels the donation and closes the item panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DialogPreventRaycastBehaviour : MonoBehaviour {
    void OnMouseDown() {
        if (SceneManager.GetActiveScene ().name == "State_Simulation" || 
            SceneManager.GetActiveScene ().name == "State_Simulation_II") {
            if (MonoSingleton<SimulationInstanceBehaviour>.Instance.DonateBox != null) {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.DonateBox.cancelDonate ();
                MonoSingleton<SimulationInstanceBehaviour>.Instance.closePanelItem (true);
            }
        }
    }
}

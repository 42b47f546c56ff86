/*
 * Keeps a TextMesh showing the player's fish count while enabled, refreshing it every half second.
 */
using UnityEngine;

public class FishBowlSimulation : MonoBehaviour
{
    public TextMesh Text;


    private void OnEnable()
    {
        Text.text = PlayerDataManager.Instance.Current.fish.ToString();
        InvokeRepeating("UpdateValue", 1.1f, 0.5f);
    }

    private void UpdateValue()
    {
        Text.text = PlayerDataManager.Instance.Current.fish.ToString();
    }

    private void OnDisable()
    {
        // Stopping the repeat here keeps re-enabling from stacking a second one.
        CancelInvoke();
    }
}

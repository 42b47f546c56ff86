/*
 * Shows the claimed reward's sprite at its configured rotation. When OnCompleted runs, it hides
 * itself and closes the daily reward dialog through that dialog's disable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PathologicalGames;

public class ItemsDailyRewardReceive : MonoBehaviour
{
    public DialogDailyReward daily;

    [Header("Config")]
    public Animator Controller;
    [SerializeField] Image ItemShower;

    public void Init(Sprite value,Vector3 rotation)
    {
        ItemShower.sprite = value;
        gameObject.SetActive(true);
        ItemShower.transform.localEulerAngles = rotation;
    }

    public void OnCompleted()
    {
        gameObject.SetActive(false);
        daily.disable();
    }
}

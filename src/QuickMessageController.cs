/*
 * Holds quick message strings and the Text slots that show them.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickMessageController : MonoBehaviour
{
    public string[] listQuickMessage;
    public Text[] listSlotMessage;
}

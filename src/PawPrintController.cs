/*
 * One paw in a rating row; turning a paw on lights it and every paw up to its index and turns off
 * those above, so a rating is set by tapping a single paw.
 */
using UnityEngine;
using UnityEngine.UI;

public class PawPrintController : MonoBehaviour
{
    public bool isOn;
    public int index;
    public PawPrintController[] listPawPrint;

	[Space]
    public Image image;

    public Sprite sprOn;
    public Sprite sprOff;

    public void TurnOn()
    {
        isOn = true;
        image.sprite = sprOn;
        for (int i = 0; i < listPawPrint.Length; i++)
        {
            // Paws at or below this index are lit through their own TurnOn, and those above are
            // turned off, so tapping paw 2 of five leaves paws 0 to 2 lit.
            if (i <= index)
            {
                if (!listPawPrint[i].isOn)
                {
                    listPawPrint[i].TurnOn();
                }
            }
            else
            {
                listPawPrint[i].TurnOff();
            }
        }
    }
    public void TurnOff()
    {
        // Already-off paws are skipped so their sprite is not set again.
        if (!isOn)
        {
            return;
        }

        isOn = false;
        image.sprite = sprOff;
    }
}

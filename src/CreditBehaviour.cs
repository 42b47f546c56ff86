/*
 * Dialog that shows the shared credit text and, on any tap or the back key, restores the
 * simulation UI and closes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditBehaviour : Dialog
{
    public Text credtiInfo;


    protected override void Init ()
    {
        credtiInfo.text = Singleton<GameText>.Instance.creditInfo;
    }


    public void OnClikAnyWhere()
    {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);

        disable ();
    }
    public override void  OnTouchBackKey()
    {
        OnClikAnyWhere ();
    }
}

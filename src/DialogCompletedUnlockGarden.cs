/*
 * Announces that a garden has been unlocked. It shows the garden's localized name, puts the first
 * dog's skin on the dog animation, and plays a firework once the dialog has appeared. Showing it
 * also records the new land and sends an unlock analytics event. Enabling it makes it the only
 * active dialog, and closing it hands over to the rate prompt and the simulation UI.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class DialogCompletedUnlockGarden : Dialog
{
    #region UI variables

    [Header("UI")]

    [SerializeField] private Text UITitle;
    [SerializeField] private Text UIDescription;
    [SerializeField] private SkeletonAnimation UIDogRenderer;
    [SerializeField] private SkeletonAnimation UIFirework;

    #endregion

    protected override void OnEnable()
    {
        // Only one dialog is active at a time, so any other registered dialog is disabled before
        // this one takes the slot.
        if (AppManager.mCurrentActiveDialog != null && AppManager.mCurrentActiveDialog != this)
            AppManager.mCurrentActiveDialog.disable();
        AppManager.mCurrentActiveDialog = this;
        UITitle.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        UIDescription.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // The shared slot is cleared only if it still points here, so a dialog that replaced this
        // one keeps its registration.
        if (AppManager.mCurrentActiveDialog == this)
            AppManager.mCurrentActiveDialog = null;
    }

    public override void Show()
    {
        // The firework is queued to play once, without looping, after the appear transition
        // completes, and not at the moment Show is called.
        OnCompletedAppear = () => {
            UIFirework.SetAnimation("firework", false);
        };
		if (MonoSingleton<SimulationInstanceBehaviour>.Instance != null &&
			MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden != null)
        {
            // An ID not listed here leaves the title with whatever text it already held, and that
            // text also goes into the description and newLandInWeek.
            switch (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.mID)
            {
                case "River Side":
                    UITitle.text = Singleton<GameText>.Instance.TEXT_GARDENNAME_RIVERSIDE;
                    break;
                case "Tea House":
                    UITitle.text = Singleton<GameText>.Instance.TEXT_GARDENNAME_TEAHOUSE;
                    break;
                case "River City":
                    UITitle.text = Singleton<GameText>.Instance.TEXT_GARDENNAME_RIVECITY;
                    break;
                case "Royal Backyard":
                    UITitle.text = Singleton<GameText>.Instance.TEXT_GARDENNAME_ROYAL;
                    break;
                case "Outdoor Playground":
                    UITitle.text = Singleton<GameText>.Instance.TEXT_GARDENNAME_OUTDOOR;
                    break;
                case "Art Square":
                    UITitle.text = Singleton<GameText>.Instance.TEXT_GARDENNAME_ART;
                    break;
            }
            UIDescription.text = string.Format(Singleton<GameText>.Instance.TEXT_COMPLETED_UNLOCK_GARDEN, UITitle.text);

            // The localized name is saved as the week's new land, while the analytics event gets
            // the raw garden ID.
            PlayerDataManager.Instance.Current.newLandInWeek = UITitle.text;
            Singleton<AnalyticManager>.Instance.SetUnlockGardenEvents
                (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.mID);

            if (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList.Count > 0)
            {
                // The skin is chosen from the first dog's properties, and if setting it throws,
                // the prefab's initial skin is put back.
                string defaultSkin = UIDogRenderer.initialSkinName;

                try {
                    UIDogRenderer.skeleton.SetSkin(MonoSingleton<SimulationInstanceBehaviour>.Instance.
                        currentGarden.dogList[0].dogProperties.skin.ToString());
                } catch {
                    UIDogRenderer.skeleton.SetSkin(defaultSkin);
                    Debug.LogWarning(string.Format("[Completed Unlock garden] "));
                }
            }
        }

        base.Show();
    }

    public override void OnTouchCloseButton()
    {
        // After the base close, the rate controller is scored with the garden ID and enabled, the
        // simulation UI is shown again, and this dialog disables itself.
        base.OnTouchCloseButton();

        //Show rate dialog
        Singleton<RateController>.Instance.SetPoint(MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.mID);
        Singleton<RateController>.Instance.Enable();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
        disable();
    }
}

/// <summary>
/// Tutorial steps in the order they are played (TutorialManager registers 0..11 at start,
/// the later ones on demand; the number of steps done decides the tutorial phase).
/// </summary>
public enum TutorialStep
{
    // simulation phase 1
    Dog1_SayHello,
    Dog1_AskForFood,
    ShowDragFoodTut,
    Dog2_Appear,
    SayThankMaster,
    TapPlayButtonTut,
    // match-3 phase 1 and simulation phase 2
    IntroduceChest,
    ShowGoalTut,
    ShowTipSwap,
    OpenInvenory,
    TakePhoto,
    TapPlayButtonTut2,
    // on demand
    ShowToyTutorial,
    ShowHowToUpgradeBuildingTutorial,
    UpgradeBuilding,
    UsePowerup,
    ShowDressingRoom,
    NONE
}

/// <summary>
/// Index of the avatar sprite in TutorialBoxBehaviour.listAvatarSprite.
/// </summary>
public enum TutorialAvatar
{
    Shiba_1,
    Shiba_2,
    Beagie_1
}

namespace GameSpace
{
    // Where the player last shared the game (GameConsts.shareSocial).
    public enum ShareSocial
    {
        Other
    }
}

// The kind of Facebook app request the game sends (carried as the request's data): ask friends for a life, or invite them.
public enum FBRequestType
{
    ASKFOR,
    INVITE
}

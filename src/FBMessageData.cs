// A Facebook app request the player received: who sent it and what kind it is.
public class FBMessageData
{
    public string FromName;
    public FBRequestType Type;
}

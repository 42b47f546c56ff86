using System;

// One campaign dog mission: collect dogCharmRequest dog charms to get a dog of breed id.
[Serializable]
public class DogMission
{
    public string idString;
    public DogSkin id;
    public int dogCharmRequest;
}

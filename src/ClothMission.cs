using System;

// One campaign cloth mission: collect clothCharmRequest spools to get the cloth id of slot type.
[Serializable]
public class ClothMission
{
    public string idString;
    public string id;
    public DogClothSlot type;
    public int clothCharmRequest;
}

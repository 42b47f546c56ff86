using System;

namespace FancyDogs
{
    // One cloth in the inventory order (PlayerData.clothsList): its slot type and id.
    [Serializable]
    public class ClothId
    {
        public string clothType;
        public string clothId;

        public ClothId()
        {
        }

        public ClothId(string type, string id)
        {
            clothType = type;
            clothId = id;
        }
    }
}

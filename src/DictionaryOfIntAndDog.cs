using System;
using System.Collections.Generic;
using UnityEngine;

// The dogs living in one garden (GardenInfo.dogList), by dog id. JsonUtility keeps no dictionaries, so for it (the house
// published to Firebase) the dogs are written as two lists.
[Serializable]
public class DictionaryOfIntAndDog : Dictionary<int, DogProperties>, ISerializationCallbackReceiver
{
    public List<int> keys = new List<int>();
    public List<DogProperties> values = new List<DogProperties>();

    public void OnBeforeSerialize()
    {
        keys = new List<int>(Keys);
        values = new List<DogProperties>(Values);
    }

    public void OnAfterDeserialize()
    {
        Clear();
        for (int i = 0; i < keys.Count && i < values.Count; i++)
        {
            this[keys[i]] = values[i];
        }
    }
}

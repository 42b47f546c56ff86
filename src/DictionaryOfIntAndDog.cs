using System;
using System.Collections.Generic;

// The dogs living in one garden (GardenInfo.dogList), by dog id.
[Serializable]
public class DictionaryOfIntAndDog : Dictionary<int, DogProperties>
{
}

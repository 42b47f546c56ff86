using System;
using System.Collections.Generic;

[Serializable]
public class DictionaryOfstringAndBool : Dictionary<string, bool>
{
    /// <summary>
    /// Contains only checks for the key; a key stored with false still counts.
    /// </summary>
    public bool Contains(string key)
    {
        return ContainsKey(key);
    }
}

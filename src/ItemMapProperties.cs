/*
 * ScriptableObject pairing an Items value with its sprite; ID exposes the enum's integer value.
 */
using UnityEngine;

[System.Serializable]
public class ItemMapProperties : ScriptableObject
{
    public Items Id;
    public Sprite sprite;

    public int ID
    {
        get { return (int)Id; }
    }
}

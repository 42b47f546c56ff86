using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Editor of a garden map: holds the items placed on it (ItemEditor) and removes them.
/// </summary>
public class MapEditor : Singleton<MapEditor>
{
    public Transform itemHolder;
    public List<ItemEditor> items = new List<ItemEditor>();

    protected override void Awake()
    {
        base.Awake();
        if (itemHolder != null)
        {
            foreach (ItemEditor item in itemHolder.GetComponentsInChildren<ItemEditor>())
            {
                if (!items.Contains(item))
                {
                    items.Add(item);
                }
            }
        }
    }

    public void RemoveItems(int id, ItemEditor item)
    {
        items.Remove(item);
        if (item != null)
        {
            Destroy(item.gameObject);
        }
        Debug.Log("[MapEditor] removed item " + id + ", " + items.Count + " left");
    }
}

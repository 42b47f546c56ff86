/*
 * Asset holding a table of product entries, each with an id, name type, description type and icon.
 */
using UnityEngine;

public class MonetirzProductsID : ScriptableObject
{
    [System.Serializable]
    public struct Items
    {
        public string Id;
        public TypeItemsMonertizr nameOfItem;
        public DescriptionsMonertizr description;
        public Sprite icon;
    }
    public Items[] items;
}

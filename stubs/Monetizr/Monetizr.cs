// Stand-in for the Monetizr SDK: there is no product page to show; the products asked for are kept in order.
using System.Collections.Generic;
using UnityEngine;

public class Monetizr : MonoBehaviour
{
    private static Monetizr instance;
    public readonly List<string> ProductsShown = new List<string>();

    public static Monetizr Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("Monetizr");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<Monetizr>();
            }
            return instance;
        }
    }

    public void ShowProductWithID(string id)
    {
        ProductsShown.Add(id);
    }
}

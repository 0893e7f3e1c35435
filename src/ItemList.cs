/*
 * In Awake, builds a per-instance dictionary from four item names to collected flags, each
 * starting false; Add would throw if a name repeated.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Rendering;

public class ItemList : MonoBehaviour
{
    private static string[] nameOfItems = new string[] { "gulerot", "skål", "sopp", "suppe" };

    public Dictionary<string, bool> itemList = new Dictionary<string, bool>();

    private void Awake()
    {

        for (int i = 0; i < nameOfItems.Length; i++)
        {
            itemList.Add(nameOfItems[i], false);
        }
    }
}

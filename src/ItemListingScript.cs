/*
 * SetupList puts four ItemListing entries into a local list. Each entry's ID equals its position
 * and isCollected starts false, and the names match the four keys in ItemList.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemListingScript : MonoBehaviour
{
    public void SetupList()
    {
        List<ItemListing> list = new List<ItemListing>();

        list.Add(new ItemListing
        {
            itemName = "gulerot",
            itemID = 0,
            isCollected = false
        });

        list.Add(new ItemListing
        {
            itemName = "skål",
            itemID = 1,
            isCollected = false
        });

        list.Add(new ItemListing
        {
            itemName = "sopp",
            itemID = 2,
            isCollected = false
        });

        list.Add(new ItemListing
        {
            itemName = "suppe",
            itemID = 3,
            isCollected = false
        });
    }
}

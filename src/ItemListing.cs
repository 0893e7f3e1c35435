/*
 * Holds one item's name, number and collected flag as public fields.
 */
using UnityEngine;

public class ItemListing : MonoBehaviour
{
    public string itemName;

    public int itemID;

    public bool isCollected;
}

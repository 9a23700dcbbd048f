/*
 * Asset for one item: the label used as its key for unlocking and ritual matching, and its shop
 * cost.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Inventory/Item", order = 1)]
public class ItemData : ScriptableObject
{
    public string label;
    public int cost;
    
}

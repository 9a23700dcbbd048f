/*
 * Asset with a ritual's Russian and English names and its required items.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Inventory/Ritual", order = 1)]
public class RitualData : ScriptableObject
{
    public string labelRus;
    public string labelEng;
    public ItemData[] requiredItems;
}

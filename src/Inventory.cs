/*
 * Owns the player's money and builds the shop row. In Awake it orders the item prefabs by cost and
 * spawns one ItemSpawner per item, centred on the spawn point, registering each item's label as
 * open or locked. UseItem charges for a purchase and remembers that cost so RevertItem can refund
 * it when a dragged item misses the altar.
 */
using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoSingleton<Inventory>
{
    public int money = 1000;
    public GameObject[] itemPrefabs;

    public GameObject itemSpawnerPrefab;
    public GameObject spawmPoint;

    public float iconOffset = 125f;

    [Header("Opened items")]
    public string[] defaultOpennedItems;
    public bool defaultState;

    public Dictionary<string, bool> opennedItems = new Dictionary<string, bool>();

    private ItemSpawner[] itemSpawners;

    private int[] sortItemIndices;

    private int freezedMoney;

    private void Awake()
    {
        // Spacing is multiplied by the canvas scale so the world-space gap matches the intended
        // on-screen gap.
        float scale = spawmPoint.GetComponentInParent<Canvas>().transform.localScale.x;
        iconOffset *= scale;

        itemSpawners = new ItemSpawner[itemPrefabs.Length];

        sortItemIndices = new int[itemPrefabs.Length];
        for(int i = 0; i < itemPrefabs.Length; i++)
        {
            sortItemIndices[i] = i;
        }

        // Bubble sort of indices by ascending cost; itemPrefabs itself keeps its order, so the
        // indices passed to spawners still address it.
        for (int i = 0; i < sortItemIndices.Length; i++)
        {
            for (int j = 0; j < sortItemIndices.Length - 1; j++)
            {
                if (itemPrefabs[sortItemIndices[j]].GetComponent<Item>().itemData.cost
                    > itemPrefabs[sortItemIndices[j + 1]].GetComponent<Item>().itemData.cost)
                {
                    int temp = sortItemIndices[j];
                    sortItemIndices[j] = sortItemIndices[j + 1];
                    sortItemIndices[j + 1] = temp;
                }
            }
        }

        Vector3 offset = Vector3.zero;
        // Centring example: with 4 items, -4/2 + i gives -2..1, and the half offset shifts this to
        // -1.5..1.5 spacings; with 3 items, -3/2 is -1 in integer division, giving -1..1 with no
        // shift.
        if (itemPrefabs.Length % 2 == 0)
        {
            offset = 0.5f * iconOffset * Vector3.right;
        }


        for (int i = 0; i < itemPrefabs.Length; i++)
        {
            var itemSpawnerPos = offset + spawmPoint.transform.position + (-itemPrefabs.Length / 2 + i) * Vector3.right * iconOffset;
            var item = Instantiate(itemSpawnerPrefab, itemSpawnerPos, Quaternion.identity, spawmPoint.transform);
            itemSpawners[i] = item.GetComponent<ItemSpawner>();

            item.GetComponent<ItemSpawner>().SetItemIndex(sortItemIndices[i]);

            // Dictionary.Add throws if two prefabs share a label.
            opennedItems.Add(itemPrefabs[sortItemIndices[i]].GetComponent<Item>().itemData.label, defaultState);
        }

        // Each listed label is forced open; the indexer adds the label if no prefab has it.
        foreach (var label in defaultOpennedItems)
        {
            opennedItems[label] = true;
        }
    }
    
    public bool UseItem(int itemIndex)
    {
        var cost = itemPrefabs[itemIndex].GetComponent<Item>().itemData.cost;
        // A purchase may bring money down to exactly zero.
        if (money - cost >= 0)
        {
            money -= cost;
            // Only the latest cost is kept, so a refund returns the most recent purchase's price.
            freezedMoney = cost;
            return true;
        }

        return false;
    }

    public void RevertItem()
    {
        money += freezedMoney;
    }
    

}

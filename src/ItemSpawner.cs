/*
 * One shop slot. It shows an item's icon and cost, and on pointer down tries to buy the item,
 * spawning a draggable copy when the purchase succeeds.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemSpawner : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// Stays -1 until Inventory calls SetItemIndex while building the shop.
    /// </summary>
    public int itemIndex = -1;
    public GameObject itemPrefab;

    public Image itemIcon;
    public TextMeshProUGUI costText;

    public void SetItemIndex(int index)
    {
        itemIndex = index;
        // The index addresses Inventory's unsorted prefab array, not the cost-sorted display
        // order.
        itemPrefab = Inventory.instance.itemPrefabs[itemIndex];
        UpdateState();
    }

    public void UpdateState()
    {
        // The icon is copied from the prefab's own Image component.
        itemIcon.GetComponent<Image>().sprite = itemPrefab.GetComponent<Image>().sprite;
        costText.text = itemPrefab.GetComponent<Item>().itemData.cost.ToString();
    }

    private void UseItem()
    {
        if(Inventory.instance.UseItem(itemIndex))
        {
            
            // The copy is parented to the canvas at the slot's position, matching DragOfSprite's
            // screen-space positioning.
            var newItem = Instantiate(itemPrefab, transform.position, transform.rotation, GetComponentInParent<Canvas>().transform);
            
            newItem.AddComponent<DragOfSprite>();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        UseItem();
    }

    
}

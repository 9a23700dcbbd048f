/*
 * Links an item prefab to its ItemData asset so its label and cost can be read.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public ItemData itemData;
}

/*
 * Keeps the items dropped on the altar, hides each item's own image and draws a centred row of
 * icon copies under spawnPoint instead. After every change it asks QuestSystem for the ritual name
 * matching the current label counts, which GetDesc returns. Apply turns those counts into money
 * through QuestSystem and then Clear destroys the items. The renderer shows stage 0 when empty,
 * stage 2 for fireTime seconds after a drop, and stage 1 afterwards while items remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Altar : MonoSingleton<Altar>
{
    public List<GameObject> items;
    public float iconOffset = 125f;
    public Transform spawnPoint;
    public float fireTime = 3f;

    [Header("Altar Sprites")]
    public SpriteRenderer altarRenderer;
    public Sprite[] altarStages;

    [Header("Sounds")]
    public GameObject altarSound;
    public GameObject castSound;

    List<GameObject> icons = new List<GameObject>();
    string ritualName = "";

    IEnumerator FireAltar()
    {
        // A count rather than a flag, so overlapping drops don't cut each other's firing short.
        firingCount++;
        altarRenderer.sprite = altarStages[2];
        yield return new WaitForSeconds(fireTime);

        // Only the last running coroutine switches to stage 1, and only if the altar still holds
        // items, so a Clear during the wait keeps stage 0.
        if (firingCount == 1 && items.Count > 0)
            altarRenderer.sprite = altarStages[1];

        firingCount--;
    }

    int firingCount;

    private void Awake()
    {
        // iconOffset is given in canvas units, but icons are placed in world space, so it is
        // scaled once here; with a canvas scale of 0.5 the default 125 becomes 62.5.
        float scale = spawnPoint.GetComponentInParent<Canvas>().transform.localScale.x;
        iconOffset = scale * iconOffset;
        altarRenderer.sprite = altarStages[0];
    }

    public void AddItem(GameObject item)
    {
        Instantiate(altarSound);
        items.Add(item);
        // Reparenting under the altar keeps the item alive in the scene until Clear destroys it.
        item.transform.SetParent(transform);
        // The item's own Image is hidden because UpdateIcons draws its icon in the row instead.
        item.GetComponent<Image>().enabled = false;
        ritualName = QuestSystem.instance.GetRitualName(GetItemsDict());
        UpdateIcons(); 
        StartCoroutine(nameof(FireAltar));
    }

    public void Apply()
    {
        Instantiate(castSound);
        int money = QuestSystem.instance.Apply(GetItemsDict());
        // Only a positive result is added; zero or a negative value leaves the money unchanged,
        // but the altar is still cleared.
        if (money > 0)
            Inventory.instance.money += money;
        Clear();
    }

    public void Clear()
    {
        foreach (var item in items)
        {
            Destroy(item);
        }
        items.Clear();
        // With the list now empty, the name is recomputed from an empty dictionary.
        ritualName = QuestSystem.instance.GetRitualName(GetItemsDict());
        UpdateIcons();
        altarRenderer.sprite = altarStages[0];
    }

    public void UpdateIcons()
    {
        // Every call rebuilds the whole row, so the old background and icon objects are destroyed
        // first.
        foreach (var icon in icons)
        {
            Destroy(icon);
        }
        icons.Clear();

        int count = items.Count;
        for (int i = 0; i < count; i++)
        {
            Vector3 shift = Vector3.zero;
            // For an even count the row is shifted right by half a slot so it stays centred on
            // spawnPoint.
            if (count % 2 == 0)
                shift = 0.5f * iconOffset * Vector3.right;

            GameObject itemPrefab = null;
            for (int j = 0; j < PrefabsManager.instance.itemUIPrefabs.Length; j++)
            {
                if (PrefabsManager.instance.itemUIPrefabs[j].GetComponent<Item>().itemData.label == items[i].GetComponent<Item>().itemData.label)
                {
                    itemPrefab = PrefabsManager.instance.itemUIPrefabs[j];
                    break;
                }
            }

            // -count / 2 is integer division: count 3 gives slots -1, 0, 1 with no shift, and
            // count 4 gives -2..1 plus 0.5, that is -1.5, -0.5, 0.5, 1.5 offsets.
            var pos = shift + spawnPoint.position + (-count / 2 + i) * Vector3.right * iconOffset;
            // The background is created before the icon at the same position, so the icon is the
            // later sibling; each item adds two entries to icons.
            icons.Add(Instantiate(PrefabsManager.instance.itemUILightBackgroundPrefab, pos, Quaternion.identity, spawnPoint.transform));
            icons.Add(Instantiate(itemPrefab, pos, Quaternion.identity, spawnPoint.transform));
        }
    }

    public string GetDesc()
    {
        return "" + ritualName;
    }

    /// <summary>
    /// Counts items by their label regardless of order, so two of label A and one of B give {A: 2,
    /// B: 1}.
    /// </summary>
    Dictionary<string, int> GetItemsDict()
    {
        Dictionary<string, int> altarItems = new Dictionary<string, int>();

        foreach (var item in items)
        {
            string label = item.GetComponent<Item>().itemData.label;

            if (altarItems.ContainsKey(label))
            {
                altarItems[label]++;
            }
            else
            {
                altarItems.Add(label, 1);
            }
        }
        return altarItems;
    }
}

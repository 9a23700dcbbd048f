/*
 * Lists rituals from QuestSystem as rows of a scrollable page, grouped by required item count from
 * 3 to 6. Each row shows the localized name, the shared cost, a buy button hidden for opened
 * rituals, and a background slot per required item. The mouse wheel and the scrollbar both go
 * through SetPosParam, which maps 0..1 onto a Y between minPosY and maxPosY. The page is rebuilt
 * on Start and on every OnEnable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RitualBook : MonoSingleton<RitualBook>
{
    public float scrollSpeed = 10f;
    public float iconOffset = 125f;
    public Transform spawnPoint;
    public float minPosY = 630f;
    public float maxPosY = 1700f;
    public GameObject ritualBookRawPrefab;
    public Scrollbar scrollbar;
    float currentPosParam;

    List<GameObject> rows = new List<GameObject>();

    private void Awake()
    {
        // Dragging the scrollbar moves the page through the same path as the mouse wheel.
        scrollbar.onValueChanged.AddListener(SetPosParam);
    }

    void SetPosParam(float value)
    {
        currentPosParam = Mathf.Clamp(value, 0, 1);
        // With the unscaled defaults, value 0.5 gives a Y of 1165, halfway between 630 and 1700.
        transform.position = new Vector3(transform.position.x, Mathf.Lerp(minPosY, maxPosY, currentPosParam), transform.position.z);
    }

    private void Start()
    {
        // Unity runs OnEnable before Start on the first activation, so Start repeats the reset and
        // rebuild with the canvas-scaled offsets and limits.
        float scale = GetComponentInParent<Canvas>().transform.localScale.x;
        iconOffset = scale * iconOffset;
        minPosY = scale * minPosY;
        maxPosY = scale * maxPosY;

        transform.position = new Vector3(transform.position.x, minPosY, transform.position.z);
        ShowPage();
    }

    private void OnEnable()
    {
        transform.position = new Vector3(transform.position.x, minPosY, transform.position.z);
        ShowPage();
    }

    public void Update()
    {
        // Scrolling the wheel forward lowers the parameter; SetPosParam clamps it back into 0..1
        // before it is stored and mirrored to the scrollbar.
        currentPosParam -= Input.GetAxis("Mouse ScrollWheel") * scrollSpeed;
        SetPosParam(currentPosParam);
        scrollbar.value = currentPosParam;
    }
    
    public void ShowPage()
    {
        foreach (var row in rows)
        {
            Destroy(row);
        }
        rows.Clear();

        // Starting at -1 puts the first matching ritual at rowCount 0, right on spawnPoint.
        float rowCount = -1;
        // The outer loop orders rows by item count, so rituals needing fewer than 3 or more than 6
        // items get no row.
        for (int length = 3; length <= 6; length++)
        {
            for (int i = 0; i < QuestSystem.instance.rituals.Length; i++)
            {
                int count = QuestSystem.instance.rituals[i].requiredItems.Length;

                if (count != length)
                    continue;
                rowCount++;

                RitualData ritual = QuestSystem.instance.rituals[i];

                var tempPos = spawnPoint.position + rowCount * iconOffset * Vector3.down;
                var ritualBookRow = Instantiate(ritualBookRawPrefab, tempPos, Quaternion.identity, transform);
                var raw = ritualBookRow.GetComponent<RitualBookRaw>();
                if (LanguageState.language == Language.Russian)
                {
                    raw.text.text = ritual.labelRus;
                    // The opened state is looked up by the label in the current language, so the
                    // same key must exist for the displayed name.
                    if(QuestSystem.instance.opennedRituals[ritual.labelRus])
                        raw.buyButton.gameObject.SetActive(false);
                }
                else
                {
                    raw.text.text = ritual.labelEng;
                    if (QuestSystem.instance.opennedRituals[ritual.labelEng])
                        raw.buyButton.gameObject.SetActive(false);
                }
                // Every row shows the same current cost from QuestSystem.
                raw.costText.text = QuestSystem.instance.currentCost.ToString();
                rows.Add(ritualBookRow);

                Vector3 shift = Vector3.zero;
                if (count % 2 == 0)
                    shift = 0.5f * iconOffset * Vector3.right;

                for (int itemIndex = 0; itemIndex < count; itemIndex++)
                {
                    GameObject itemPrefab = null;
                    for (int j = 0; j < PrefabsManager.instance.itemUIPrefabs.Length; j++)
                    {
                        if (PrefabsManager.instance.itemUIPrefabs[j].GetComponent<Item>().itemData.label == ritual.requiredItems[itemIndex].label)
                        {
                            var ritualLabel = ritual.labelEng;
                            if (LanguageState.language == Language.Russian)
                            {
                                ritualLabel = ritual.labelRus;
                            }
                            // An item that is neither opened in the inventory nor part of an
                            // opened ritual leaves itemPrefab null, so only its empty background
                            // slot is drawn.
                            if (!Inventory.instance.opennedItems[PrefabsManager.instance.itemUIPrefabs[j].GetComponent<Item>().itemData.label] && !QuestSystem.instance.opennedRituals[ritualLabel])
                                break;

                            itemPrefab = PrefabsManager.instance.itemUIPrefabs[j];
                            break;
                        }
                    }

                    // Icons are centred on the row's own spawnPoint with the same integer-division
                    // layout as the altar row.
                    var pos = shift + raw.spawnPoint.position + (-count / 2 + itemIndex) * Vector3.right * iconOffset;
                    Instantiate(PrefabsManager.instance.itemUIBackgroundPrefab, pos, Quaternion.identity, ritualBookRow.transform);

                    if (itemPrefab != null)
                        Instantiate(itemPrefab, pos, Quaternion.identity, ritualBookRow.transform);
                }
            }
        }
    }
}

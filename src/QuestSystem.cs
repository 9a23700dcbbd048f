/*
 * Runs each day's quests. In Awake it groups quest assets by day, shuffles each day and pins
 * quests that have a fixed order. Update then spawns visitors one at a time into the slots while
 * play runs. Selecting a visitor sets the quest text; Apply matches the altar's item counts
 * against ritual recipes and pays a waiting quest whose label equals the ritual's, while Reject
 * charges a penalty. usedDayQuestIndices and questsMan share a slot index, and numberOfAtiveQuest,
 * read by DaySystem, counts visitors not yet ended.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestSystem : MonoSingleton<QuestSystem>
{

    [Header("Data")]
    public RitualData[] rituals;
    public QuestData[] quests;

    [Header("Day")]
    public int taskIndexInDay = 0;
    /// <summary>
    /// Indexed by day number; Awake builds 8 lists, so days 0 to 7.
    /// </summary>
    public List<List<QuestData>> questsByDay;

    [Header("View")]
    public Transform questPoint;
    public Transform thankYouPoint;
    public Transform questsManSpawnPoint;
    public Transform questsManEndPoint;
    /// <summary>
    /// The per-slot arrays below have length 2, so this array must have at most two entries.
    /// </summary>
    public Transform[] questsManPosition;
    public GameObject questManPrefab;
    public GameObject coinsSound;
    /// <summary>
    /// True only in frames where a paid visitor is walking out; cleared at the start of every
    /// Update.
    /// </summary>
    public bool goOutPanel;

    [Header("State")]
    public int numberOfAtiveQuest = 0;
    /// <summary>
    /// A slot index, not a quest index; -1 means nothing is selected.
    /// </summary>
    public int selectedQuestIndex = -1;

    [Header("Shop")]
    public int initCost = 30;
    public int additionalCost = 15;

    [HideInInspector]
    public int currentCost;

    /// <summary>
    /// Per slot, the index into today's quest list being served, or -1 when the slot is free.
    /// </summary>
    private int[] usedDayQuestIndices = new int[2];
    private GameObject[] questsMan = new GameObject[2];
    private float[] seedForVariant = new float[2];

    private string questText;

    /// <summary>
    /// Slot of the visitor last paid by Apply, used to place the thank-you panel; Reject sets it
    /// back to -1.
    /// </summary>
    public int isPaid = -1;

    /// <summary>
    /// Ritual label to unlocked flag, keyed by labels in the language active when each entry was
    /// written.
    /// </summary>
    public Dictionary<string, bool> opennedRituals = new Dictionary<string, bool>();

    /// <summary>
    /// Succeeds only for a label already present and still locked, and only if money covers the
    /// current price.
    /// </summary>
    public bool BuyReceipt(string label)
    {
        if (Inventory.instance.money >= currentCost && opennedRituals.ContainsKey(label) && !opennedRituals[label])
        {
            Inventory.instance.money -= currentCost;
            opennedRituals[label] = true;
            currentCost += additionalCost;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Fills the first free slot whose last visitor has gone with the next quest of the day; if both
    /// slots are taken, nothing happens.
    /// </summary>
    public void SpawnQuest()
    {
        for (int i = 0; i < QuestSystem.instance.questsManPosition.Length; i++)
        {
            // questsMan[i] reads as null only after the previous visitor destroyed itself at the
            // exit, so a leaving visitor still blocks its slot.
            if (usedDayQuestIndices[i] < 0 && questsMan[i] == null)
            {
                usedDayQuestIndices[i] = taskIndexInDay;
                taskIndexInDay++;
                StartQuest(i);
                break;
            }
        }
    }

    /// <summary>
    /// Returns the label, in the current language, of the first ritual whose recipe matches the
    /// altar exactly.
    /// </summary>
    public string GetRitualName(Dictionary<string, int> altarItems)
    {
        for (int i = 0; i < rituals.Length; i++)
        {
            var ritualItems = GetRitualItemsDict(i);

            if (Check(altarItems, ritualItems))
            {
                if (LanguageState.language == Language.Russian)
                {
                    return rituals[i].labelRus;
                }
                else
                {
                    return rituals[i].labelEng;
                }
            }
        }
        
        return "";
    }

    /// <summary>
    /// Exact multiset equality in both directions: altar {A:2, B:1} against recipe {A:2} passes the
    /// first loop but fails the second on B.
    /// </summary>
    public bool Check(Dictionary<string, int> altarItems, Dictionary<string, int> ritualItems)
    {
        // To item X in ritual require
        foreach (var pair in ritualItems)
        {
            if (!altarItems.ContainsKey(pair.Key))
            {
                return false;
            }

            if (pair.Value != altarItems[pair.Key])
            {
                return false;
            }
        }

        // To item X in altar exist in ritual
        foreach (var pair in altarItems)
        {

            if (!ritualItems.ContainsKey(pair.Key))
            {
                return false;
            }

            if (pair.Value != ritualItems[pair.Key])
            {
                return false;
            }
        }

        return true;
    }


    public int Apply(Dictionary<string, int> altarItems)
    {
        string doneRitualLabel = "";
        
        // The loop does not stop at a match, so every matching ritual is unlocked and the last
        // match's label is kept.
        for (int i = 0; i < rituals.Length; i++)
        {
            var ritualItems = GetRitualItemsDict(i);

            if (Check(altarItems, ritualItems))
            {
                if (LanguageState.language == Language.Russian)
                {
                    doneRitualLabel = rituals[i].labelRus;
                    opennedRituals[rituals[i].labelRus] = true;
                }
                else
                {
                    doneRitualLabel = rituals[i].labelEng;
                    opennedRituals[rituals[i].labelEng] = true;
                }
            }
        }

        // Pays at most one visitor per call: the first slot whose quest label equals the completed
        // ritual's label.
        for (int i = 0; i < QuestSystem.instance.questsManPosition.Length; i++)
        {
            
            int index = usedDayQuestIndices[i];
            if (index >= 0)
            {
                var questLabel = questsByDay[DaySystem.instance.day][index].labelEng;

                if (LanguageState.language == Language.Russian)
                {
                    questLabel = questsByDay[DaySystem.instance.day][index].labelRus;
                }
                if (index >= 0 && doneRitualLabel == questLabel)
                {
                    var money = questsByDay[DaySystem.instance.day][index].doneMoney;
                    Instantiate(coinsSound);
                    EndQuest(i);
                    isPaid = i;
                    // Returns the reward without adding it to money.
                    return money;
                }
            }
        }

        return 0;
    }

    public void Reject()
    {
        if (selectedQuestIndex >= 0)
        {
            // The penalty is read before EndQuest resets the selection, after which GetRejectMoney
            // would return 0.
            Inventory.instance.money -= GetRejectMoney();
            // The visitor is sent out first, because Defeat pauses and so clears the selection.
            EndQuest(selectedQuestIndex);
            isPaid = -1;
            // Money may go negative; defeat happens only below zero.
            if (Inventory.instance.money < 0)
            {
                GameLogic.instance.Defeat();
            }
        }
    }

    public string GetQuestText()
    {
        return questText;
    }

    public int GetRejectMoney()
    {
        if (selectedQuestIndex < 0)
        {
            return 0;
        }
        else
        {
            return questsByDay[DaySystem.instance.day][usedDayQuestIndices[selectedQuestIndex]].rejectMoney;
        }
    }

    public void SelectQuest(int questIndex)
    {
        // Clicking the selected slot again deselects it, and -1 always results in no selection.
        if (selectedQuestIndex == questIndex)
        {
            selectedQuestIndex = -1;
        }
        else
        {
            selectedQuestIndex = questIndex;
        }

        if (selectedQuestIndex >= 0)
        {
            for (int i = 0; i < quests.Length; i++)
            {
                if (LanguageState.language == Language.Russian)
                {
                    // The text comes from the quest served in the selected slot, in the current
                    // language.
                    questText = questsByDay[DaySystem.instance.day][usedDayQuestIndices[selectedQuestIndex]].descRus;
                }
                else
                {
                    questText = questsByDay[DaySystem.instance.day][usedDayQuestIndices[selectedQuestIndex]].descEng;
                }
            }
            
        }
        else
        {
            questText = "";
        }

        
    }

    private void StartQuest(int questIndex)
    {
        // Counted here and decremented in EndQuest, so DaySystem sees zero only when every spawned
        // visitor has been ended.
        numberOfAtiveQuest++;

        questsMan[questIndex] = Instantiate(questManPrefab, questsManSpawnPoint.position, Quaternion.identity);
        questsMan[questIndex].GetComponent<QuestMan>().GoIn(questIndex, questsManPosition[questIndex].position);
        seedForVariant[questIndex] = Random.Range(0f, 1f);
    }

    private void EndQuest(int questIndex)
    {
        // A negative slot returns before the count or any state changes.
        if(questIndex < 0)
        {
            return;
        }

        numberOfAtiveQuest--;

        questsMan[questIndex].GetComponent<QuestMan>().GoOut(questsManEndPoint.position);
        // The slot's quest index is freed now, but SpawnQuest still waits for the visitor itself
        // to be gone.
        usedDayQuestIndices[questIndex] = -1;
        
        // Clears the selection whichever slot ended.
        selectedQuestIndex = -1;
    }

    /// <summary>
    /// Counts required items by label: requiredItems [A, A, B] gives {A:2, B:1}.
    /// </summary>
    private Dictionary<string, int> GetRitualItemsDict(int ritualIndex)
    {
        Dictionary<string, int> ritualItems = new Dictionary<string, int>();

        foreach (var itemData in rituals[ritualIndex].requiredItems)
        {
            var name = itemData.label;
            if (ritualItems.ContainsKey(name))
            {
                ritualItems[name]++;
            }
            else
            {
                ritualItems.Add(name, 1);
            }
        }

        return ritualItems;
    }

    /// <summary>
    /// Marks every ritual locked under its label in the current language.
    /// </summary>
    public void InitOpnnedRituals()
    {
        if (LanguageState.language == Language.Russian)
        {
            foreach (var ritual in rituals)
            {
                opennedRituals[ritual.labelRus] = false;
            }
        }
        else
        {
            foreach (var ritual in rituals)
            {
                opennedRituals[ritual.labelEng] = false;
            }
        }
        
    }



    private void Awake()
    {
        // All slots start free.
        for(int i = 0; i < QuestSystem.instance.questsManPosition.Length; i++)
        {
            usedDayQuestIndices[i] = -1;
        }

        questsByDay = new List<List<QuestData>>();

        // Quest assets must have day values 0 to 7 to fit these lists.
        for (int i = 0; i < 8; i++)
        {
            List<QuestData> quests = new List<QuestData>();
            questsByDay.Add(quests);
        }

        for (int i = 0; i < quests.Length; i++)
        {
            questsByDay[quests[i].day].Add(quests[i]);
        }

        // 100 random swaps per day shuffle days 1 to 7; day 0 keeps asset order.
        for (int j = 1; j < questsByDay.Count; j++)
        {
            for (int i = 0; i < 100; i++)
            {

                int first = Random.Range(0, questsByDay[j].Count);
                int second = Random.Range(0, questsByDay[j].Count);
                var temp = questsByDay[j][first];
                questsByDay[j][first] = questsByDay[j][second];
                questsByDay[j][second] = temp;
            }
        }

        // A quest with order k greater than 0 is swapped into position k-1, repeating until none
        // is misplaced. For example, [X(order 0), Y(order 1)] becomes [Y, X]. Pinned orders must
        // be unique within a day and no larger than the day's count, or the loop never settles or
        // goes out of range.
        for (int i = 1; i < questsByDay.Count; i++)
        {
            bool isApplied = true;

            while (isApplied)
            {
                isApplied = false;
                for (int j = 0; j < questsByDay[i].Count; j++)
                {
                    if (questsByDay[i][j].order > 0 && (j + 1) != questsByDay[i][j].order)
                    {
                        isApplied = true;

                        int indexA = questsByDay[i][j].order - 1;
                        var temp = questsByDay[i][indexA];
                        questsByDay[i][indexA] = questsByDay[i][j];
                        questsByDay[i][j] = temp;
                    }
                }
            }
        }

        // Recipe prices start from initCost.
        currentCost = initCost;
       
    }

    

    private void Update()
    {
        goOutPanel = false;
        // While the game is in play and not paused, the day's next quest comes as a visitor.
        if (GameLogic.instance.state == GameState.Game && !GameLogic.instance.isPause
            && taskIndexInDay < questsByDay[DaySystem.instance.day].Count)
        {
            // Called every frame but fills at most one slot each time.
            SpawnQuest();
        }

        if (selectedQuestIndex >= 0)
        {
            // The quest text anchor follows the selected visitor, converted to screen coordinates
            // for the UI.
            questPoint.position = Camera.main.WorldToScreenPoint(questsMan[selectedQuestIndex].GetComponent<QuestMan>().questPointIn.position);
        }
        else
        {
            for (int i = 0; i < QuestSystem.instance.questsManPosition.Length; i++)
            {
                // The thank-you panel follows the paid visitor while it walks out, and disappears
                // once that visitor is destroyed.
                if (questsMan[i] != null && questsMan[i].GetComponent<QuestMan>().isIn == false && isPaid == i)
                {
                    goOutPanel = true;
                    thankYouPoint.position = Camera.main.WorldToScreenPoint(questsMan[i].GetComponent<QuestMan>().questPointIn.position);
                }
            }
        }
    }
}

/*
 * Ends a day once all of its quests have been handed out and no visitor is still active. It then
 * either charges the day's goal money and resumes play, or triggers defeat. In both cases it
 * advances the day counter and restarts the quest index.
 */
using UnityEngine;

public class DaySystem : MonoSingleton<DaySystem>
{
    /// <summary>
    /// Indexed directly by the day number, which starts at 1.
    /// </summary>
    public DayData[] days;

    [Header("State")]
    public int day = 1;

    private void Update()
    {
        if (QuestSystem.instance.taskIndexInDay == QuestSystem.instance.questsByDay[instance.day].Count 
            && QuestSystem.instance.numberOfAtiveQuest == 0)
        {
            StartNextDay();
        }
    }

    public void StartNextDay()
    {
        // The money must be strictly greater than the goal: with 100 money and a goal of 100 the
        // player is defeated.
        if (Inventory.instance.money > days[day].goalMoney)
        {
            Inventory.instance.money -= days[day].goalMoney;
            GameLogic.instance.Unpause();
            UIController.instance.OpenSatanaSayPanel();
        }
        else
        {
            GameLogic.instance.Defeat();
        }

        // The day advances even after defeat.
        day++;

        QuestSystem.instance.taskIndexInDay = 0;
    }
    
}

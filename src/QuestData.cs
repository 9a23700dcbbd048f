using UnityEngine;

/// <summary>
/// One visitor request; day places it in a day list, and order 1 or more pins its position in that
/// list.
/// </summary>
public class QuestData : ScriptableObject
{
    public int day;
    public int order;
    public string labelRus;
    public string labelEng;
    public string descRus;
    public string descEng;
    public int doneMoney;
    public int rejectMoney;

    public string specialEffect;
}

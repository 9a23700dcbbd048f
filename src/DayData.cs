/*
 * Asset for one day: its number, the money goal checked at day's end, and a bonus amount.
 */
using UnityEngine;

public class DayData : ScriptableObject
{
    public int day;
    public int goalMoney;
    public int bonusMoney;
}

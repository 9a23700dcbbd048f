using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as example/ does and plays a player's commands, returning what they printed.
/// </summary>
static class Play
{
    /// <summary>
    /// From the start screen into the game, with the day's task panel closed.
    /// </summary>
    public static readonly string[] intoGame = { "key Return", "click startGame", "key Return", "click closeCalendarButton" };

    public static string Start(params string[] commands)
    {
        LanguageState.language = Language.English;
        Screen.fullScreen = true;
        Host.Start();
        return Run(commands);
    }

    public static string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (var command in commands)
            Host.Run(command, output);
        return output.ToString();
    }

    /// <summary>
    /// Buys the items of the shop slots given, cheapest first from 1, and lays each on the altar.
    /// </summary>
    public static string[] Lay(params int[] slots)
    {
        return slots.SelectMany(slot => new[] { "click itemSpawner(Clone) " + slot, "drop 480 190" }).ToArray();
    }
}

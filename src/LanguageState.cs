/// <summary>
/// Holds the chosen language for the whole game; it is English until a main menu button changes it.
/// </summary>
public static class LanguageState
{
    public static Language language = Language.English;
}

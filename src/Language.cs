/// <summary>
/// The language of every text; LanguageState holds the current one.
/// </summary>
public enum Language
{
    English,
    Russian
}

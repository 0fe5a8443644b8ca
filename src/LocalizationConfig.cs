/*
 * Looks up the text shown for a localization key. No string table ships with the game, so a key
 * reads as itself.
 */
public class LocalizationConfig : Singleton<LocalizationConfig>
{
    public string GetStringByName(string name) => name;
}

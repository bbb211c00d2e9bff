/// <summary>
/// Keys of the values SaveManager stores.
/// </summary>
public static class SaveKeys
{
    public const string KEY_NIGHT = "KEY_NIGHT";
    public const string KEY_INVENTORY = "KEY_INVENTORY";
}

/// <summary>
/// Three string constants, Player, Follower and Item, each valued as its capitalized name.
/// </summary>
public static class Tags {
    public const string PLAYER = "Player";
    public const string FOLLOWER = "Follower";
    public const string ITEM = "Item";
}

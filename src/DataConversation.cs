/// <summary>
/// One dialogue line: the speaker's side and name, the text, the portrait ID and the feeling used
/// to choose animations and portraits.
/// </summary>
public class DataConversation
{
    public enum CharacterFeeling
    {
        None,
        Serious,
        Sad,
        Happy,
        Nostalgia
    }
    public bool isLeft;
    public string characterName;
    public string conversationText;
    public string portraitID;
    public CharacterFeeling feeling;
}

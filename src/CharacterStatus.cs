/*
 * Keeps one traveller's needs, mood, sickness and life. A new traveller starts Neutral, healthy,
 * alive and with every need at 100. Items only raise a need, up to that cap, and InstaKill ends
 * the life.
 */
using System;
/// <summary>
/// One traveller's state; Hunger, Thirst, Health and Social go from 0 to 100.
/// </summary>
public class CharacterStatus
{
    private const float MAX_VALUE = 100f;
    public CharacterID CharacterID { get; private set; }
    public MoodID MoodID { get; private set; }
    public float Hunger { get; private set; }
    public float Thirst { get; private set; }
    public float Health { get; private set; }
    public float Social { get; private set; }
    public bool IsSick { get; private set; }
    public bool IsAlive { get; private set; }
    public CharacterStatus(CharacterID characterID) : this(characterID, MoodID.Neutral, MAX_VALUE, MAX_VALUE, MAX_VALUE, MAX_VALUE, false, true)
    {
    }
    public CharacterStatus(CharacterID characterID, MoodID moodID, float hunger, float thirst, float health, float social, bool isSick, bool isAlive)
    {
        CharacterID = characterID;
        MoodID = moodID;
        Hunger = hunger;
        Thirst = thirst;
        Health = health;
        Social = social;
        IsSick = isSick;
        IsAlive = isAlive;
    }
    /// <summary>
    /// Food raises Hunger, water Thirst, and a medical kit cures and raises Health, each up to 100.
    /// </summary>
    public void ProvideItem(Inventory.Item item, float amount)
    {
        // Each item raises only its own value and stops at 100: Hunger 80 plus 30 food gives 100.
        // Nothing bounds the value from below, so a negative amount lowers it.
        switch (item)
        {
            case Inventory.Item.FOOD:
                Hunger = Math.Min(MAX_VALUE, Hunger + amount);
                break;
            case Inventory.Item.WATER:
                Thirst = Math.Min(MAX_VALUE, Thirst + amount);
                break;
            case Inventory.Item.MEDICAL_KIT:
                IsSick = false;
                Health = Math.Min(MAX_VALUE, Health + amount);
                break;
        }
    }
    public void SetIsSick()
    {
        IsSick = true;
    }
    public void InstaKill()
    {
        IsAlive = false;
        // Health drops to 0 while IsSick keeps whatever value it had.
        Health = 0;
    }
}

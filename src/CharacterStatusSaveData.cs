/*
 * Holds the eight values of one traveller as public fields, so a serializer can write and read
 * them in the save file.
 */
using System;
/// <summary>
/// What the save file holds of one traveller.
/// </summary>
[Serializable]
public class CharacterStatusSaveData
{
    public CharacterID id;
    public MoodID mood;
    public float hunger;
    public float thirst;
    public float health;
    public float social;
    public bool isSick;
    public bool isAlive;
    public CharacterStatusSaveData(CharacterID id, MoodID mood, float hunger, float thirst, float health, float social, bool isSick, bool isAlive)
    {
        this.id = id;
        this.mood = mood;
        this.hunger = hunger;
        this.thirst = thirst;
        this.health = health;
        this.social = social;
        this.isSick = isSick;
        this.isAlive = isAlive;
    }
}

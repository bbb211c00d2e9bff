/// <summary>
/// Seven character identities numbered 0 to 6 upward, with Player last at 6.
/// </summary>
public enum CharacterID
{
    Colombiano = 0,
    Cubano,
    Ecuatoriano,
    Nicaraguense_1,
    Nicaraguense_2,
    Venezolano,
    Player,
}

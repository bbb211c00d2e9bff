/*
 * Holds the group's items as a lazily made singleton. It loads the list from SaveManager the first
 * time it is used, and SaveInventory puts the list back under the same key.
 */
using System.Collections.Generic;
/// <summary>
/// The group's items, read from SaveManager when built.
/// </summary>
public class Inventory
{
    public enum Item
    {
        FOOD,
        WATER,
        MEDICAL_KIT
    }
    private static Inventory _instance;
    private List<Item> _items;
    public static Inventory Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Inventory();
            }
            return _instance;
        }
    }
    private Inventory()
    {
        // When the saved value is missing or is not a List<Item>, the "as" cast gives null and the
        // group starts with no items.
        _items = SaveManager.Instance.GetObject(SaveKeys.KEY_INVENTORY) as List<Item> ?? new List<Item>();
    }
    public void SaveInventory()
    {
        SaveManager.Instance.SaveObject(SaveKeys.KEY_INVENTORY, _items);
    }
}

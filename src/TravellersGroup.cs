/*
 * Keeps one lazily created roster of the player and six followers for the whole process. Their
 * stats are loaded from the save manager when a player entry exists, or created fresh otherwise,
 * and the roster is written back straight away. Queries scan a combined list that holds the player
 * first and then the followers. Food and water are split among living travellers, and a medical
 * kit goes to the sick traveller with the lowest health. ResetData drops the instance, so the next
 * Instance access rebuilds it from the saved entries.
 */
using System.Collections.Generic;

public class TravellersGroup
{
    private static TravellersGroup _instance;
    private CharacterStatus _player;
    private List<CharacterStatus> _followers = new();
    private List<CharacterStatus> _allTravellers;
    public static TravellersGroup Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TravellersGroup();
            }
            return _instance;
        }
    }
    private TravellersGroup()
    {
        // Only the player key is checked, so its presence stands for the whole saved group, and
        // each follower entry is read by its own key.
        if (SaveManager.Instance.HasKeyObject(CharacterID.Player.ToString()))
        {
            List<CharacterStatusSaveData> characterSaveDatas = GetSaveDataOfTravellers();
            foreach (var item in characterSaveDatas)
            {
                if (item.id == CharacterID.Player)
                    _player = new CharacterStatus(item.id, item.mood, item.hunger, item.thirst, item.health, item.social, item.isSick, item.isAlive);
                else
                    _followers.Add(new CharacterStatus(item.id, item.mood, item.hunger, item.thirst, item.health, item.social, item.isSick, item.isAlive));
            }
        }
        else
        {
            _player = new CharacterStatus(CharacterID.Player);
            _followers.Add(new CharacterStatus(CharacterID.Cubano));
            _followers.Add(new CharacterStatus(CharacterID.Ecuatoriano));
            _followers.Add(new CharacterStatus(CharacterID.Venezolano));
            _followers.Add(new CharacterStatus(CharacterID.Colombiano));
            _followers.Add(new CharacterStatus(CharacterID.Nicaraguense_1));
            _followers.Add(new CharacterStatus(CharacterID.Nicaraguense_2));
        }
        // Built after both branches so it holds the same CharacterStatus objects as _player and
        // _followers, with the player at index 0. Changes made through one view show in the
        // others.
        _allTravellers = new List<CharacterStatus>()
        {
            _player
        };
        _allTravellers.AddRange(_followers);
        // Saving at once gives a fresh group its entries, so the next construction takes the
        // loading branch.
        SaveDataTravellers();
    }
    private List<CharacterStatusSaveData> GetSaveDataOfTravellers()
    {
        return new List<CharacterStatusSaveData>()
        {
            GetDataByID(CharacterID.Player.ToString()),
            GetDataByID(CharacterID.Cubano.ToString()),
            GetDataByID(CharacterID.Ecuatoriano.ToString()),
            GetDataByID(CharacterID.Venezolano.ToString()),
            GetDataByID(CharacterID.Colombiano.ToString()),
            GetDataByID(CharacterID.Nicaraguense_1.ToString()),
            GetDataByID(CharacterID.Nicaraguense_2.ToString())
        };
    }
    private CharacterStatusSaveData GetDataByID(string characterId)
    {
        return SaveManager.Instance.GetObject(characterId) as CharacterStatusSaveData;
    }
    public static void ResetData()
    {
        if (_instance != null)
        {
            _instance._player = null;
            _instance._followers.Clear();
            _instance = null;
        }
    }
    /// <summary>
    /// Writes one entry per traveller, keyed by its CharacterID name, which are the same keys
    /// GetDataByID reads back.
    /// </summary>
    public void SaveDataTravellers()
    {
        foreach (var character in GenerateDataFromTravellers())
        {
            SaveManager.Instance.SaveObject(character.id.ToString(), character);
        }
    }
    private List<CharacterStatusSaveData> GenerateDataFromTravellers()
    {
        List<CharacterStatusSaveData> data = new()
        {
            new CharacterStatusSaveData(_player.CharacterID, _player.MoodID, _player.Hunger, _player.Thirst, _player.Health, _player.Social, _player.IsSick, _player.IsAlive)
        };
        foreach (var follower in _followers)
        {
            data.Add(new CharacterStatusSaveData(follower.CharacterID, follower.MoodID, follower.Hunger, follower.Thirst, follower.Health, follower.Social, follower.IsSick, follower.IsAlive));
        }
        return data;
    }
    public CharacterStatus GetTraveller(CharacterID characterID)
    {
        return _allTravellers.Find(x => x.CharacterID == characterID);
    }
    public bool AreThereSickTravelers()
    {
        return _allTravellers.Exists(x => x.IsSick);
    }
    public bool AreThereHungryTravellers()
    {
        // Dead travellers are scanned too. Below 70 counts as hungry: a hunger of 69 matches, 70
        // does not. The thirst check uses the same cut-off.
        return _allTravellers.Exists(x => x.Hunger < 70);
    }
    public bool AreThereThirstyTravellers()
    {
        return _allTravellers.Exists(x => x.Thirst < 70);
    }
    public bool AreThereDyingTravelers()
    {
        // Dying means sick with health below 30. Low health alone does not count.
        return _allTravellers.Exists(x => x.IsSick && x.Health < 30);
    }
    /// <summary>
    /// Item types other than these three fall through and change nothing.
    /// </summary>
    public void ApplyItemToGroup(Inventory.Item item)
    {
        switch (item)
        {
            case Inventory.Item.FOOD:
            case Inventory.Item.WATER:
            ProvideItemToGroup(item);
            return;
            case Inventory.Item.MEDICAL_KIT:
            ProvideItemToSickTraveller(item);
            return;
        }
    }

    public CharacterStatus GetPlayer() => _player;

    /// <summary>
    /// Returns a new list, so callers adding or removing entries leave the roster alone.
    /// GetAllTravellers below hands out the live list itself.
    /// </summary>
    public List<CharacterStatus> GetFollowers() => new(_followers);
    public List<CharacterStatus> GetAllTravellers() => _allTravellers;
    private void ProvideItemToGroup(Inventory.Item item)
    {
        List<CharacterStatus> aliveTravellers = _allTravellers.FindAll(x => x.IsAlive);
        // Integer division: three living travellers get 33 each, 99 in total, and seven get 14
        // each.
        int amount = 100 / aliveTravellers.Count;
        foreach (var traveller in aliveTravellers)
        {
            traveller.ProvideItem(item, amount);
        }
    }
    private void ProvideItemToSickTraveller(Inventory.Item item)
    {
        if (!AreThereSickTravelers()) return;
        List<CharacterStatus> sickTravellers = _allTravellers.FindAll(x => x.IsSick);
        CharacterStatus sickTraveller = sickTravellers[0];
        // Only a strictly lower health replaces the pick, so on a tie the earlier traveller wins,
        // with the player ahead of the followers.
        for (int i = 1; i < sickTravellers.Count; i++)
        {
            if (sickTravellers[i].Health < sickTraveller.Health)
                sickTraveller = sickTravellers[i];
        }
        sickTraveller.ProvideItem(item, 100f);
    }

}

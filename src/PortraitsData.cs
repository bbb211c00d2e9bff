/*
 * An asset that maps each character name to four portrait sprites, looked up by name and feeling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "PortraitsData", menuName = "ScriptableObjects/PortraitData", order = 1)]
public class PortraitsData : ScriptableObject
{
    public List<PortraitData> _data;
    public Sprite GetPortraitByIdAndFeeling(string name, DataConversation.CharacterFeeling feeling)
    {
        // Takes the first entry whose name matches.
        PortraitData dataCharacter = _data.Find(x => x.name == name);
        if (dataCharacter != null)
        {
            switch (feeling)
            {
                case DataConversation.CharacterFeeling.Serious: return dataCharacter.serious;
                case DataConversation.CharacterFeeling.Sad: return dataCharacter.sad;
                case DataConversation.CharacterFeeling.Happy: return dataCharacter.happy;
                case DataConversation.CharacterFeeling.Nostalgia: return dataCharacter.nostalgia;

            }
        }
        // Reached for an unknown name and for a feeling without a sprite field, such as None; both
        // log an error and return null.
        Debug.LogError("Not found it " + name + " with feeling: " + feeling.ToString());
        return null;
    }
}

/// <summary>
/// One character's portraits per feeling; Serializable lets Unity store the list inside the asset.
/// </summary>
[Serializable]
public class PortraitData
{
    public string name;
    public Sprite serious;
    public Sprite sad;
    public Sprite happy;
    public Sprite nostalgia;
}

/*
 * Runs a compiled ink story line by line and turns each line and its tags into one
 * DataConversation. The caller gets the whole conversation as a list, in story order.
 */
using System;
using System.Collections.Generic;
using Ink.Runtime;
using UnityEngine;
namespace Ink
{
    /// <summary>
    /// Plays a compiled ink asset and gives one DataConversation per line, filled from the line's
    /// tags: name:X, portrait:X, feeling:X and left.
    /// </summary>
    public class ReaderInkConversation
    {
        public List<DataConversation> GetDataFromInkAsset(TextAsset inkAsset)
        {
            Story story = new Story(inkAsset.text);
            List<DataConversation> data = new();
            while (story.canContinue)
            {
                DataConversation line = new DataConversation();
                // Continue ends each line with a newline, and only that is cut off here.
                line.conversationText = story.Continue().TrimEnd('\n');
                foreach (string tag in story.currentTags)
                {
                    // A tag splits at its first colon only: "name: Clara" gives key name and value
                    // Clara, while "left" has no value. Unknown keys are skipped.
                    string[] keyValue = tag.Split(':', 2);
                    string value = keyValue.Length > 1 ? keyValue[1].Trim() : "";
                    switch (keyValue[0].Trim())
                    {
                        case "name": line.characterName = value; break;
                        case "portrait": line.portraitID = value; break;
                        // A feeling that names no CharacterFeeling makes Enum.Parse throw.
                        case "feeling": line.feeling = Enum.Parse<DataConversation.CharacterFeeling>(value); break;
                        case "left": line.isLeft = true; break;
                    }
                }
                data.Add(line);
            }
            return data;
        }
    }
}

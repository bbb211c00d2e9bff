// Stand-in for ink's runtime (Ink.Runtime.Story), which no registry here serves. It plays the JSON
// that ink's compiler writes for a linear story: "^text" pieces, "\n" line ends, tags written as
// "#", "^tag text", "/#", and nested containers, up to the first "done" or "end".
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace Ink.Runtime
{
    public class Story
    {
        private readonly List<string> _tokens = new();
        private int _index;
        public List<string> currentTags { get; } = new();
        public bool canContinue => _index < _tokens.Count;

        public Story(string json)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            Flatten(document.RootElement.GetProperty("root"));
        }

        /// <summary>
        /// Returns the next line, ending in "\n", and puts its tags in currentTags.
        /// </summary>
        public string Continue()
        {
            StringBuilder line = new();
            StringBuilder tag = null;
            currentTags.Clear();
            while (_index < _tokens.Count)
            {
                string token = _tokens[_index++];
                if (token == "\n") break;
                if (token == "#") tag = new StringBuilder();
                else if (token == "/#" && tag != null)
                {
                    currentTags.Add(tag.ToString().Trim());
                    tag = null;
                }
                else if (token.StartsWith('^')) (tag ?? line).Append(token, 1, token.Length - 1);
            }
            return line.ToString().Trim() + "\n";
        }

        /// <summary>
        /// Lists the strings of the containers depth first; false once "done" or "end" is reached.
        /// </summary>
        private bool Flatten(JsonElement element)
        {
            if (element.ValueKind == JsonValueKind.String)
            {
                string token = element.GetString();
                if (token == "done" || token == "end") return false;
                _tokens.Add(token);
            }
            else if (element.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement child in element.EnumerateArray())
                {
                    if (!Flatten(child)) return false;
                }
            }
            return true;
        }
    }
}

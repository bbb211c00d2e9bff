// Plays Unity's part. It loads the scenes, runs the frames at a fixed time step and
// passes on a player's commands, one a line on standard input, then prints what the player sees.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Every frame advances Time by 0.05 s, so "wait 1" runs about twenty frames, and a fade of one
// second needs about as many.
const float STEP = 0.05f;
Application.persistentDataPath = Directory.GetCurrentDirectory();
Engine.loadScene = Scenes.Load;
// LoadScene only marks Bonfire as pending. Frame below builds it through Scenes.Load and then runs
// one more frame, so Start has run before the first Show.
SceneManager.LoadScene("Bonfire");
Frame();
Show();
string line;
// Reading stops at the end of input, after Application.Quit, or once ThanksForPlaying is active.
while (!IsOver() && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    string error = Command(words);
    // A failed command prints only its error; a successful one prints the whole state again.
    if (error != null) Console.WriteLine("error: " + error);
    else Show();
}

/// Runs a frame, and the next one too when a scene was loaded, so that it has started when shown.
void Frame()
{
    string scene = SceneManager.GetActiveScene().name;
    Engine.Frame(STEP);
    // A frame that loads a scene ends right after Awake. Without this second frame the scene would
    // be shown before any Start or Update ran.
    if (SceneManager.GetActiveScene().name != scene) Engine.Frame(STEP);
}

bool IsOver() => Application.quitCalled || SceneManager.GetActiveScene().name == "ThanksForPlaying";

bool Number(string[] words, int index, out float value)
{
    value = 0;
    // Parsing uses the invariant culture, so "1.5" reads the same under any locale. A missing word
    // gives false with value 0.
    return words.Length > index && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
}

/// Runs one command and then a frame; returns an error, or null.
string Command(string[] words)
{
    // The target is looked up here for every command that names an object. GameObject.Find sees
    // only active objects, so a hidden object counts as missing.
    string name = words.Length > 1 ? words[1] : "";
    GameObject target = GameObject.Find(name);
    switch (words[0])
    {
        case "wait":
            if (!Number(words, 1, out float seconds)) return "wait takes seconds";
            // Simulated time is counted in STEP increments, and the loop stops early once the game
            // is over. No Frame follows this return, so "wait 0" changes nothing.
            for (float time = 0; time < seconds && !IsOver(); time += STEP) Frame();
            return null;
        case "key":
            if (!Enum.TryParse(name, out KeyCode key)) return "unknown key " + name;
            // The Frame at the end of the switch moves the key into Input, and GetKeyDown sees it
            // during that frame only.
            Input.Press(key);
            break;
        case "click":
            if (target == null) return "nothing named " + name;
            target.SendMessage("OnMouseUp");
            break;
        case "yes":
        case "no":
            if (GameObject.Find("Confirmation") == null) return "the confirmation is not open";
            // The Confirmation check above guards this lookup, since only the Bonfire scene builds
            // that object.
            GameObject.FindObjectOfType<BonfireSceneChanger>().OnConfirmationChangeScene(words[0] == "yes");
            break;
        case "next":
            ConversationUI conversation = GameObject.FindObjectOfType<ConversationUI>();
            if (conversation == null) return "no conversation is shown";
            conversation.OnButtonNextCalled();
            break;
        case "move":
            CharacterAnimations walker = target?.GetComponent<CharacterAnimations>();
            if (walker == null || !Number(words, 2, out float x) || !Number(words, 3, out float y)) return "move takes a walker's name, X and Y";
            Vector3 from = walker.transform.position;
            walker.transform.position = new Vector3(x, y);
            // The walker is teleported, then its step is passed as a run direction: moving from
            // (0, 0) to (3, 0) calls ShowRunAnimation(3, 0).
            walker.ShowRunAnimation(x - from.x, y - from.y);
            break;
        case "touch":
            GameObject snake = GameObject.Find("Snake");
            if (target?.GetComponent<Collider2D>() == null || snake == null) return "no walker named " + name + " or no snake";
            // This delivers a trigger as physics would, handing the snake the named walker's
            // collider.
            snake.SendMessage("OnTriggerEnter2D", target.GetComponent<Collider2D>());
            break;
        case "event":
            if (target == null || words.Length < 3) return "event takes an object's name and a method";
            // Any method on the object can be fired by name this way, as an animation event would
            // fire it.
            target.SendMessage(words[2]);
            break;
        default:
            return "unknown command " + words[0];
    }
    // Every command except wait ends with one frame, so its effects appear in the printout that
    // follows.
    Frame();
    return null;
}

T Find<T>(string name) where T : class => GameObject.Find(name)?.GetComponent<T>();

string Portrait(string name)
{
    Image portrait = Find<Image>(name);
    // A portrait counts as dimmed when its red channel is below 1, which the 0.5 grey overshadow
    // colour gives. A portrait without a sprite prints an empty name.
    return $"{portrait.sprite?.name} {(portrait.color.r < 1 ? "dimmed" : "lit")} x{portrait.rectTransform.localScale.y:0.##}";
}

string InScene(string name)
{
    Animator animator = Find<Animator>(name);
    // The absolute x scale is shown because the partner is mirrored with -1. The mood is the first
    // of Happy, Sad and Nostalgia set true, else calm.
    return $"x{Math.Abs(animator.transform.localScale.x):0.##} {new[] { "Happy", "Sad", "Nostalgia" }.FirstOrDefault(animator.GetBool) ?? "calm"}";
}

string Walker(CharacterStatusController walker)
{
    Animator animator = walker.GetComponentInChildren<Animator>();
    // DIRECTION 0, which is also what an unset parameter reads as, prints no direction; 1 to 4
    // print up, down, left and right.
    string direction = new[] { "", "up", "down", "left", "right" }[animator.GetInteger("DIRECTION")];
    return $"{walker.gameObject.name} {walker.GetPosition} {(animator.GetBool("IS_RUNNING") ? "runs" : "faces")} {direction}";
}

void Show()
{
    string scene = SceneManager.GetActiveScene().name;
    Console.WriteLine($"[{scene}] screen {Screen.width}x{Screen.height}{(Screen.fullScreen ? " full screen" : "")}");
    if (scene == "ThanksForPlaying") Console.WriteLine("  ¡Gracias por jugar!");
    if (Application.quitCalled) Console.WriteLine("  the game quits");
    if (IsOver()) return;
    TextMeshProUGUI title = Find<TextMeshProUGUI>("NightTitle");
    if (title != null) Console.WriteLine($"  title: {title.text} (alpha {title.color.a:0.##})");
    Image fade = Find<Image>("Fade");
    if (fade != null && fade.color.a > 0) Console.WriteLine($"  black screen (alpha {fade.color.a:0.##})");
    // Find sees only active objects, so whichever name box is shown decides the side, and the left
    // one wins when both are shown.
    TextMeshProUGUI speaker = Find<TextMeshProUGUI>("LeftName") ?? Find<TextMeshProUGUI>("RightName");
    if (speaker != null)
    {
        Console.WriteLine($"  {speaker.text} ({(speaker.gameObject.name == "LeftName" ? "left" : "right")}): {Find<TextMeshProUGUI>("Text").text}");
        Console.WriteLine($"  portraits: {Portrait("LeftPortrait")} | {Portrait("RightPortrait")}");
    }
    if (GameObject.Find("ClaraInScene") != null) Console.WriteLine($"  in scene: Clara {InScene("ClaraInScene")} | partner {InScene("PartnerInScene")}");
    if (GameObject.Find("Confirmation") != null) Console.WriteLine("  ¿Apagar la hoguera? (yes / no)");
    if (Find<Animator>("Fire")?.GetBool("Extinguish") == true) Console.WriteLine("  the fire goes out");
    GameObject scenery = GameObject.Find("Scenery");
    if (scenery != null)
    {
        Console.WriteLine("  walkers: " + string.Join(", ", GameObject.FindObjectsOfType<CharacterStatusController>().Select(Walker)));
        GameObject snake = GameObject.Find("Snake");
        AudioSource sound = snake?.GetComponent<AudioSource>();
        Console.WriteLine(snake == null ? "  snake: gone"
            : $"  snake: {(snake.GetComponent<Animator>().GetBool("Attack") ? "attacking" : "waiting")}, sound {(sound.isPlaying ? sound.clip.name : "none")}");
        // Objects placed under Scenery are grouped by prefab, so every "Rock(Clone)" counts
        // towards "Rock".
        var created = Engine.objects.Where(o => o.transform.parent == scenery.transform).GroupBy(o => o.name.Replace("(Clone)", ""));
        Console.WriteLine($"  scenery: {string.Join(", ", created.Select(group => group.Key + " " + group.Count()))}");
        // Clones are counted anywhere in the scene, not only under Scenery, and the two dust
        // prefabs add up to one number.
        int Count(string prefab) => Engine.objects.Count(o => o.name == prefab + "(Clone)");
        Console.WriteLine($"  dust {Count("SandDust1") + Count("SandDust2")}, tumbleweeds {Count("Tumbleweed")}, vultures {Count("Vulture")}");
    }
    var travellers = TravellersGroup.Instance.GetAllTravellers()
        .Select(t => $"{(t.CharacterID == CharacterID.Player ? "Clara" : t.CharacterID)} {(t.IsAlive ? t.Health : "dead")}{(t.IsSick ? " sick" : "")}");
    Console.WriteLine("  travellers: " + string.Join(", ", travellers));
}

// Plays Unity's part in building the game's scenes: each is made from src/'s classes, with the
// serialized fields set as a scene file would set them. Sprites, clips and art are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Engine calls this after a load request. Any other name, such as ThanksForPlaying, gives an
    /// empty scene.
    /// </summary>
    public static void Load(string scene)
    {
        if (scene == "Bonfire") Bonfire();
        else if (scene.StartsWith("Level_Day_")) DayLevel();
    }

    /// <summary>
    /// Sets serialized fields, given as name and value pairs.
    /// </summary>
    public static T Set<T>(T component, params object[] fields)
    {
        // The array is walked two at a time: an even index holds a field name and the next one its
        // value. GetField looks only at the static type T, so a name T does not declare gives null
        // and SetValue throws; a value of the wrong type throws too.
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }

    static T Ui<T>(string name, GameObject parent) where T : Component
    {
        // The object is made with RectTransform so that Image.rectTransform can cast its
        // transform. A null parent leaves the object at the root.
        GameObject gameObject = new(name, typeof(RectTransform));
        gameObject.transform.parent = parent?.transform;
        return gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Compiled ink JSON is read from an ink folder beside the executable, so a missing file throws
    /// while the scene is built.
    /// </summary>
    static TextAsset Ink(string name) => new(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ink", name + ".json")));

    static Sprite Art(string name) => new() { name = name };

    static void Bonfire()
    {
        Image fade = Ui<Image>("Fade", null);
        fade.color = Color.black;
        // The fade image starts opaque black, so the scene opens dark until something fades it.
        Set(fade.gameObject.AddComponent<FadeImageSceneChanger>(), "_fadeImage", fade);

        PortraitsData portraits = new() { _data = new() };
        // Each set gets four sprites named after its id and mood, such as Clara_Sad, and Program
        // prints these names for the portraits.
        foreach (string id in new[] { "Clara", "Coyote", "Cubano", "Venezolano" })
        {
            portraits._data.Add(new PortraitData { name = id, serious = Art(id + "_Serious"), sad = Art(id + "_Sad"), happy = Art(id + "_Happy"), nostalgia = Art(id + "_Nostalgia") });
        }
        GameObject box = new("ConversationUI");
        // The name texts sit under their backgrounds, so hiding a background hides its name from
        // GameObject.Find, and Program tells the speaker's side from which name is found.
        Image leftNameBG = Ui<Image>("LeftNameBG", box), rightNameBG = Ui<Image>("RightNameBG", box);
        // The 0.5 grey overshadow colour is what makes Program report a portrait as dimmed.
        ConversationUI ui = Set(box.AddComponent<ConversationUI>(), "_leftPortrait", Ui<Image>("LeftPortrait", box), "_rightPortrait", Ui<Image>("RightPortrait", box),
            "_conversationText", Ui<TextMeshProUGUI>("Text", box), "_leftCharacterName", Ui<TextMeshProUGUI>("LeftName", leftNameBG.gameObject),
            "_rightCharacterName", Ui<TextMeshProUGUI>("RightName", rightNameBG.gameObject), "_leftCharacterNameBG", leftNameBG.gameObject,
            "_rightCharacterNameBG", rightNameBG.gameObject, "_portraitData", portraits, "_overshadowColor", new Color(0.5f, 0.5f, 0.5f));
        Animator claraInScene = new GameObject("ClaraInScene").AddComponent<Animator>();
        Animator partnerInScene = new GameObject("PartnerInScene").AddComponent<Animator>();
        // The partner is mirrored to face Clara, which is why Program prints the absolute scale.
        partnerInScene.transform.localScale = new Vector3(-1, 1, 1);
        ConversationUINoCanvas inScene = Set(new GameObject("InScene").AddComponent<ConversationUINoCanvas>(), "_leftAnimator", claraInScene,
            "_rightAnimator", partnerInScene, "goToShow", new List<GameObject> { claraInScene.gameObject, partnerInScene.gameObject });
        ConversationPresenter presenter = Set(new GameObject("Conversation").AddComponent<ConversationPresenter>(), "_conversationUI", ui, "_conversationUINoCanvas", inScene);

        ConversationPartner Partner(CharacterID id, string name, string general, params string[] nights)
        {
            GameObject partner = new(name);
            return Set(partner.AddComponent<ConversationPartner>(), "_characterID", id, "_conversationPresenter", presenter, "_generalConversation", Ink(general),
                "_nightsConversations", nights.Select(Ink).ToList(), "_partnerAnimator", partner.AddComponent<Animator>());
        }
        List<ConversationPartner> partners = new()
        {
            Partner(CharacterID.Cubano, "Cubano", "Cubano_general", "Cubano_night0", "Cubano_night1", "Cubano_night2"),
            Partner(CharacterID.Venezolano, "Venezolano", "Venezolano_general", "Venezolano_night0", "Venezolano_night1", "Venezolano_night2"),
        };
        // Coyote gets CharacterID.Player, and one file serves as both its general conversation and
        // its single night.
        ConversationPartner coyote = Partner(CharacterID.Player, "Coyote", "Coyote_night0", "Coyote_night0");

        GameObject confirmation = new("Confirmation");
        // Confirmation starts inactive, so Program refuses yes and no until the game activates it.
        confirmation.SetActive(false);
        GameObject fire = new("Fire");
        Animator fireAnimator = fire.AddComponent<Animator>();
        fireAnimator.enabled = false;
        BonfireSceneChanger bonfire = Set(fire.AddComponent<BonfireSceneChanger>(), "_bonfireConfirmation", confirmation, "_bonfireAnimator", fireAnimator, "_conversationPresenter", presenter);
        GameObject blackWall = new("BlackWall");
        blackWall.SetActive(false);
        // NightTitle lies under the inactive BlackWall, so Program finds it only once the wall is
        // activated.
        InitializatorScene initializator = Set(new GameObject("Initializator").AddComponent<InitializatorScene>(), "_conversationCoyote", coyote,
            "_nightMessage", Ui<TextMeshProUGUI>("NightTitle", blackWall), "_blackWallNightMessage", blackWall);
        BonfireCharacterDetector detector = Set(new GameObject("CharacterDetector").AddComponent<BonfireCharacterDetector>(), "_conversationPartners", partners,
            "_bonfireSceneChanger", bonfire, "_initializatorScene", initializator);
        // These fields are set after construction because the initializator, the detector and the
        // bonfire refer to one another, and each must exist before it can be passed to the others.
        Set(initializator, "_characterDetector", detector);
        Set(bonfire, "_initializatorScene", initializator);

        // Each object of a row stands 3 units right of the one before it: Row("Spot", 4, 4) gives
        // Spot0 to Spot3 at x 0, 3, 6 and 9, y 4.
        List<Transform> Row(string name, int count, float y) => Enumerable.Range(0, count).Select(i => new GameObject(name + i) { transform = { position = new Vector3(i * 3, y) } }.transform).ToList();
        List<Animator> torches = Enumerable.Range(0, 3).Select(i => new GameObject("Torch" + i).AddComponent<Animator>()).ToList();
        // The torches start disabled, so the engine runs no Update on them until they are enabled.
        torches.ForEach(torch => torch.enabled = false);
        Set(new GameObject("Decor").AddComponent<RandomArtScenary>(), "_scenaryTorches", torches.Select(t => t.gameObject).ToList(), "_scenarySpots", Row("Spot", 4, 4),
            "_artScenary", Row("Art", 2, 0), "_torchAnimators", torches);
        new GameObject("Quit").AddComponent<QuitGameOnKeypress>();
        new GameObject("Camera").AddComponent<ResolutionCamera>();
    }

    static void DayLevel()
    {
        GameObject art = new("Art", typeof(Animator));
        new GameObject("Body", typeof(SpriteRenderer)).transform.parent = art.transform;
        // Prefab takes both Art and its Body child out of the scene, so only the copies the game
        // creates appear and get frames.
        Engine.Prefab(art);
        CameraFollow camera = new GameObject("Camera").AddComponent<CameraFollow>();
        // The camera sits at z -10, so only its x and y follow the target.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.cameraSpeed = 2;
        camera.stopDistance = 0.5f;
        foreach (CharacterID id in Enum.GetValues<CharacterID>())
        {
            bool isPlayer = id == CharacterID.Player;
            // The player is named Clara and tagged PLAYER. Each other id names its own walker and
            // is tagged FOLLOWER.
            GameObject walker = new(isPlayer ? "Clara" : id.ToString(), typeof(SpriteRenderer), typeof(Collider2D)) { tag = isPlayer ? Tags.PLAYER : Tags.FOLLOWER };
            // A follower stands at x = id * 2 - 5 on y -2, so an id of value 3 starts at (1, -2).
            walker.transform.position = isPlayer ? new Vector3(0, 0) : new Vector3((int)id * 2 - 5, -2);
            Set(walker.AddComponent<CharacterStatusController>(), "_characterID", id);
            Set(walker.AddComponent<CharacterAnimations>(), "_artPrefab", art.GetComponent<Animator>());
            walker.AddComponent<SpriteRenderLayer>();
            if (isPlayer) camera.target = walker.transform;
        }
        GameObject snake = new("Snake", typeof(Animator), typeof(AudioSource));
        snake.transform.position = new Vector3(2, 12);
        // The two clips are named idle and attack, which are the names Program prints for the
        // snake's sound.
        Set(snake.AddComponent<Snake>(), "_animator", snake.GetComponent<Animator>(), "_audioSource", snake.GetComponent<AudioSource>(),
            "_idleClip", new AudioClip { name = "idle" }, "_attackClip", new AudioClip { name = "attack" });
        // EndOfLevel stands at (0, 30), ahead of the walkers, and leads back to Bonfire.
        Set(new GameObject("EndOfLevel") { transform = { position = new Vector3(0, 30) } }.AddComponent<EndOfLevel>(), "_nextSceneName", "Bonfire");

        // Each category gets a one-element array holding a single prefab, so every pick in that
        // category copies the same object.
        SceneryElement[] Elements(string name, bool canBeFlipped) => new[] { Set(Engine.Prefab(new GameObject(name)).AddComponent<SceneryElement>(), "_canBeFlipped", canBeFlipped) };
        GameObject Fleeting(string name)
        {
            GameObject particles = new(name, typeof(ParticleSystem));
            Set(particles.AddComponent<FleetingParticles>(), "_movementSpeed", -1f);
            return Engine.Prefab(particles);
        }
        GameObject scenery = new("Scenery");
        // The rect spans x from -20 to 20 and y from -10 to 40. With its weight at 0, the Arrange
        // prefab is given but carries no weight.
        Set(scenery.AddComponent<SceneryCreator>(), "_creationRect", new Rect(-20, -10, 40, 50), "_creationParent", scenery.transform, "_numObjectsToCreate", 40,
            "_weightRocks", 3, "_weightCacti", 2, "_weightGrass", 4, "_weightBranches", 1, "_weightExtras", 1, "_weightArranges", 0, "_soilWeight", 2,
            "_rocks", Elements("Rock", false), "_cacti", Elements("Cactus", true), "_grass", Elements("Grass", true), "_branches", Elements("Branch", true),
            "_extras", Elements("Extra", false), "_arranges", Elements("Arrange", false), "_soil", Elements("Soil", false));
        // The vulture is a plain SpriteRenderer prefab, unlike the three particle prefabs made by
        // Fleeting.
        Set(scenery.AddComponent<SceneryFleetingElementsCreator>(), "_sandDust1", Fleeting("SandDust1"), "_sandDust2", Fleeting("SandDust2"),
            "_tumbleweed", Fleeting("Tumbleweed"), "_vulture", Engine.Prefab(new GameObject("Vulture", typeof(SpriteRenderer))));
        new GameObject("Quit").AddComponent<QuitGameOnKeypress>();
    }
}

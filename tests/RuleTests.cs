/*
 * Exercises the game's own classes inside the test process, stepping frames by hand through
 * Engine.Frame. A one-time setup points saves at a new temporary folder and sends scene loads to
 * Scenes.Load. That folder is shared by every test, so a value saved in one test can still be
 * there in the next. Group writes a save for every traveller and rebuilds TravellersGroup from it,
 * and Load switches the scene and steps two frames. A test that needs both builds its group first
 * and loads the scene second.
 */
using System;
using System.IO;
using System.Linq;
using Ink;
using NUnit.Framework;
using TMPro;
using UnityEngine;

/// <summary>
/// The rules the game rests on, through src/'s classes in the scenes the example program builds.
/// </summary>
public class RuleTests
{
    [OneTimeSetUp]
    public void UseANewSaveFolder()
    {
        // Every test in this class shares this folder, which is why Group rewrites all travellers
        // and the night test writes KEY_NIGHT before loading.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Engine.loadScene = Scenes.Load;
    }

    static void Run(float seconds)
    {
        // Each pass is one 0.05 s frame while the running total is below the target, so Run(0.05f)
        // steps one frame and Run(0.1f) two.
        for (float time = 0; time < seconds; time += 0.05f) Engine.Frame(0.05f);
    }

    static void Load(string scene)
    {
        SceneChanger.Instance.LoadScene(scene);
        // Two frames let the load take effect before a test looks objects up by name.
        Run(0.1f);
    }

    /// <summary>
    /// Saves every traveller alive with 50 hunger and thirst and, but for the changes, well; then
    /// rebuilds the group from that save.
    /// </summary>
    static TravellersGroup Group(params (CharacterID id, float health, bool isSick)[] changes)
    {
        foreach (CharacterID id in Enum.GetValues<CharacterID>())
        {
            // A traveller not named in changes gets 100 health and is well; if an id is listed
            // twice, the first entry wins. For example, Group((CharacterID.Cubano, 40, true))
            // saves Cubano at 40 and sick and everyone else at 100 and well.
            var (_, health, isSick) = changes.FirstOrDefault(change => change.id == id, (id, 100f, false));
            SaveManager.Instance.SaveObject(id.ToString(), new CharacterStatusSaveData(id, MoodID.Neutral, 50, 50, health, 100, isSick, true));
        }
        // ResetData makes the next Instance read the save just written, so the returned group
        // reflects these values.
        TravellersGroup.ResetData();
        return TravellersGroup.Instance;
    }

    [Test]
    public void InkLinesAreFilledFromTheirTags()
    {
        // One line carries name, portrait, feeling and side tags and the next carries none. The
        // expected result shows the trailing space trimmed, and a line without tags gives null
        // names, feeling None and right side.
        string json = """{"inkVersion":21,"root":[["^Hola ","#","^name:Clara","/#","#","^portrait:Clara","/#","#","^feeling:Happy","/#","#","^left","/#","\n",["^Sin etiquetas","\n"],["done",{"#n":"g-0"}],null],"done",null]}""";
        var lines = new ReaderInkConversation().GetDataFromInkAsset(new TextAsset(json)).Select(l => (l.conversationText, l.characterName, l.portraitID, l.feeling, l.isLeft));
        Assert.That(lines, Is.EqualTo(new[]
        {
            ("Hola", "Clara", "Clara", DataConversation.CharacterFeeling.Happy, true),
            ("Sin etiquetas", null, null, DataConversation.CharacterFeeling.None, false),
        }));
    }

    [Test]
    public void FoodAndWaterAreSharedAmongTheLivingWithIntegerDivision()
    {
        TravellersGroup group = Group();
        // Hunger 50 plus an equal share among seven living travellers gives 64 each, so the share
        // is 14.
        group.ApplyItemToGroup(Inventory.Item.FOOD);
        Assert.That(group.GetAllTravellers().Select(t => t.Hunger), Is.All.EqualTo(64));
        Assert.That(group.AreThereHungryTravellers(), Is.True);
        group.ApplyItemToGroup(Inventory.Item.FOOD);
        Assert.That(group.AreThereHungryTravellers(), Is.False);
        group.GetTraveller(CharacterID.Cubano).InstaKill();
        // With Cubano dead, only six share the water: the player goes from 50 to 66 while Cubano
        // stays at 50.
        group.ApplyItemToGroup(Inventory.Item.WATER);
        Assert.That(group.GetTraveller(CharacterID.Cubano).Thirst, Is.EqualTo(50));
        Assert.That(group.GetPlayer().Thirst, Is.EqualTo(66));
    }

    [Test]
    public void MedicalKitCuresTheSickestAndTheEarlierOnATie()
    {
        // Venezolano and Colombiano tie at 20, the lowest health. Venezolano comes first in the
        // traveller order, so only he is cured and raised to 100, and Cubano at 40 stays sick.
        TravellersGroup group = Group((CharacterID.Cubano, 40, true), (CharacterID.Venezolano, 20, true), (CharacterID.Colombiano, 20, true));
        group.ApplyItemToGroup(Inventory.Item.MEDICAL_KIT);
        var sick = group.GetAllTravellers().Where(t => t.IsSick).Select(t => t.CharacterID);
        Assert.That(sick, Is.EqualTo(new[] { CharacterID.Cubano, CharacterID.Colombiano }));
        Assert.That(group.GetTraveller(CharacterID.Venezolano).Health, Is.EqualTo(100));
    }

    [TestCase(29.9f, true, true)]
    [TestCase(30f, true, false)]
    [TestCase(10f, false, false)]
    public void DyingMeansSickWithHealthUnder30(float health, bool isSick, bool isDying)
    {
        // Dying needs both sickness and health under 30: sick at 29.9 is dying, sick at exactly 30
        // is not, and well at 10 is not.
        Assert.That(Group((CharacterID.Ecuatoriano, health, isSick)).AreThereDyingTravelers(), Is.EqualTo(isDying));
    }

    [TestCase("Level_Day_1", 1, "Segunda noche...")]
    [TestCase("Level_Day_2", 0, "Primera noche...")]
    public void NightMovesOnOnlyAfterItsOwnDay(string previousScene, int night, string title)
    {
        // The night counter is reset first because the save folder is shared across tests.
        SaveManager.Instance.SaveInt(SaveKeys.KEY_NIGHT, 0);
        Load(previousScene);
        Load("Bonfire");
        // Only leaving Level_Day_1 moves the counter from 0 to 1 and the title to Segunda noche;
        // leaving Level_Day_2 leaves it at 0.
        Assert.That(SaveManager.Instance.GetInt(SaveKeys.KEY_NIGHT), Is.EqualTo(night));
        Assert.That(GameObject.Find("NightTitle").GetComponent<TextMeshProUGUI>().text, Is.EqualTo(title));
    }

    [Test]
    public void BonfireDecorTakesDistinctSpotsAndLightsTorchesAndFire()
    {
        Load("Bonfire");
        var art = new[] { "Art0", "Art1" }.Select(name => GameObject.Find(name).transform.position).ToList();
        Assert.That(art.Distinct().Count(), Is.EqualTo(2));
        Assert.That(art.Select(position => position.y), Is.All.EqualTo(4));
        // The torches and fire are checked only after 1.5 s of frames.
        Run(1.5f);
        var torches = Enumerable.Range(0, 3).Select(i => GameObject.Find("Torch" + i).GetComponent<Animator>());
        Assert.That(torches.All(torch => torch.enabled && torch.speed >= 0.8f && torch.speed <= 1.2f));
        Assert.That(GameObject.Find("Fire").GetComponent<Animator>().enabled);
    }

    [Test]
    public void EndOfLevelSparesAFollowerAtExactly40Units()
    {
        TravellersGroup group = Group();
        Load("Level_Day_1");
        // Clara at y 31 is exactly 40 units from Colombiano at -9 and 40.5 from Cubano at -9.5.
        // One frame later Colombiano lives and Cubano is dead.
        GameObject.Find("Colombiano").transform.position = new Vector3(0, -9);
        GameObject.Find("Cubano").transform.position = new Vector3(0, -9.5f);
        GameObject.Find("Clara").transform.position = new Vector3(0, 31);
        Run(0.05f);
        Assert.That(group.GetTraveller(CharacterID.Colombiano).IsAlive, Is.True);
        Assert.That(group.GetTraveller(CharacterID.Cubano).IsAlive, Is.False);
    }

    [Test]
    public void WalkersFaceTheirWayDrawLowerOnTopAndAreFollowedByTheCamera()
    {
        Load("Level_Day_1");
        GameObject clara = GameObject.Find("Clara");
        Animator animator = clara.GetComponentInChildren<Animator>();
        SpriteRenderer body = animator.GetComponentInChildren<SpriteRenderer>();
        // Each row gives a run input and the DIRECTION value and sprite flip it must produce; only
        // the rightward-and-down input (2, -1) is flipped.
        foreach (var (x, y, direction, flipX) in new[] { (2f, -1f, 4, true), (1f, 1f, 1, false), (-2f, 1f, 3, false) })
        {
            clara.GetComponent<CharacterAnimations>().ShowRunAnimation(x, y);
            Assert.That((animator.GetInteger("DIRECTION"), body.flipX, animator.GetBool("IS_RUNNING")), Is.EqualTo((direction, flipX, true)));
        }
        clara.transform.position = new Vector3(2, 3.7f);
        Run(1);
        // Clara at y 3.7 gets order 97, below Colombiano's 102, so the lower character draws on
        // top.
        Assert.That(clara.GetComponent<SpriteRenderer>().sortingOrder, Is.EqualTo(97));
        Assert.That(GameObject.Find("Colombiano").GetComponent<SpriteRenderer>().sortingOrder, Is.EqualTo(102));
        Vector3 camera = GameObject.Find("Camera").transform.position;
        // After one second the camera is between its start and Clara, short of her x of 2 and y of
        // 3.7, and it stays at z -10.
        Assert.That((camera.x > 1.5f && camera.x < 2, camera.y > 3 && camera.y < 3.7f, camera.z), Is.EqualTo((true, true, -10)));
    }

    [Test]
    public void SceneryLiesInTheAreaAndOnlyFlippablePrefabsAreMirrored()
    {
        Load("Level_Day_1");
        Transform parent = GameObject.Find("Scenery").transform;
        var created = Engine.objects.Where(o => o.transform.parent == parent).ToList();
        Assert.That(created, Has.Count.EqualTo(40));
        Assert.That(created.All(o => o.transform.position.x >= -20 && o.transform.position.x <= 20 && o.transform.position.y >= -10 && o.transform.position.y <= 40));
        // Only objects whose scale was mirrored to a negative x are checked, and each must come
        // from a prefab with CanBeFlipped.
        Assert.That(created.Where(o => o.transform.localScale.x < 0).All(o => o.GetComponent<SceneryElement>().CanBeFlipped));
    }

    [Test]
    public void SceneryNeverPicksAGroupOfWeightZero()
    {
        Load("Level_Day_1");
        SceneryCreator creator = GameObject.FindObjectOfType<SceneryCreator>();
        // Every weight but grass is set to zero, so rerunning Start must produce 40 new grass
        // objects and nothing from the other groups.
        Scenes.Set(creator, "_weightRocks", 0, "_weightCacti", 0, "_weightBranches", 0, "_weightExtras", 0, "_soilWeight", 0);
        int Grass() => Engine.objects.Count(o => o.name == "Grass(Clone)");
        int grassBefore = Grass();
        Engine.Call(creator, "Start");
        Assert.That(Grass(), Is.EqualTo(grassBefore + 40));
    }

    [Test]
    public void VulturesCircleWhileATravellerIsDying()
    {
        TravellersGroup group = Group((CharacterID.Venezolano, 20, true));
        Load("Level_Day_1");
        int Vultures() => Engine.objects.Count(o => o.name == "Vulture(Clone)");
        // Venezolano is sick at 20 health, which is dying, so the day starts with 20 vultures.
        Assert.That(Vultures(), Is.EqualTo(20));
        group.ApplyItemToGroup(Inventory.Item.MEDICAL_KIT);
        Run(5.1f);
        Assert.That(Vultures(), Is.EqualTo(0));
        // Rebuilding the group mid-level with Cubano dying brings the vultures back within 5.1 s.
        Group((CharacterID.Cubano, 20, true));
        Run(5.1f);
        Assert.That(Vultures(), Is.EqualTo(20));
    }
}

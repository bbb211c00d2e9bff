using UnityEngine;

/// <summary>
/// Holds the area and weighted prefab lists for scenery; CreationRect is also read by other
/// creators.
/// </summary>
public class SceneryCreator : MonoBehaviour
{
    public Rect CreationRect => _creationRect;

    [SerializeField]
    Rect _creationRect;
    [SerializeField]
    Transform _creationParent;

    [Header("Parameters")]
    [SerializeField]
    int _numObjectsToCreate;
    /// <summary>
    /// Relative chance of each prefab group; a weight of zero leaves that group out.
    /// </summary>
    [SerializeField]
    int _weightRocks;
    [SerializeField]
    int _weightCacti;
    [SerializeField]
    int _weightGrass;
    [SerializeField]
    int _weightBranches;
    [SerializeField]
    int _weightExtras;
    [SerializeField]
    int _weightArranges;
    [SerializeField]
    int _soilWeight;

    [Header("Prefabs")]
    [SerializeField]
    SceneryElement[] _rocks;
    [SerializeField]
    SceneryElement[] _cacti;
    [SerializeField]
    SceneryElement[] _grass;
    [SerializeField]
    SceneryElement[] _branches;
    [SerializeField]
    SceneryElement[] _extras;
    [SerializeField]
    SceneryElement[] _arranges;
    [SerializeField]
    SceneryElement[] _soil;
}

using System.Linq;
using UnityEngine;

/// <summary>
/// Creates the scenery when the level starts: each element from a group picked by weight, inside
/// the creation area; CreationRect is also read by other creators.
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

    private void Start()
    {
        int[] weights = { _weightRocks, _weightCacti, _weightGrass, _weightBranches, _weightExtras, _weightArranges, _soilWeight };
        SceneryElement[][] groups = { _rocks, _cacti, _grass, _branches, _extras, _arranges, _soil };
        int totalWeight = weights.Sum();
        for (int i = 0; i < _numObjectsToCreate; i++)
        {
            // The roll falls in one group's share of the total, so a weight of zero is never picked.
            int roll = Random.Range(0, totalWeight);
            int group = 0;
            while (roll >= weights[group])
            {
                roll -= weights[group];
                group++;
            }
            SceneryElement prefab = groups[group][Random.Range(0, groups[group].Length)];
            Vector3 position = new Vector3(Random.Range(_creationRect.xMin, _creationRect.xMax), Random.Range(_creationRect.yMin, _creationRect.yMax), 0);
            SceneryElement element = Instantiate(prefab, position, Quaternion.identity, _creationParent);
            // Mirrored half the time, with a negative x scale.
            if (element.CanBeFlipped && Random.Range(0, 2) == 0)
            {
                Vector3 scale = element.transform.localScale;
                element.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
            }
        }
    }
}

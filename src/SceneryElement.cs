/*
 * Tells SceneryCreator whether this prefab may be mirrored when it is placed.
 */
using UnityEngine;

public class SceneryElement : MonoBehaviour
{
    public bool CanBeFlipped => _canBeFlipped;
    [SerializeField]
    bool _canBeFlipped;
}

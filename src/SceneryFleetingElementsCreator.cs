/*
 * Spawns short-lived scenery inside the SceneryCreator's creation area from three coroutines. Sand
 * dust and tumbleweeds come in batches, with a wait of 20 to 39 whole seconds between batches, and
 * a flock of vultures is kept while any traveller is dying. The area is read once in Start from a
 * SceneryCreator on the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneryFleetingElementsCreator : MonoBehaviour
{
    [SerializeField]
    GameObject _sandDust1;
    [SerializeField]
    GameObject _sandDust2;

    [SerializeField]
    GameObject _tumbleweed;

    [SerializeField]
    GameObject _vulture;
    
    /// <summary>
    /// The live vultures: an empty list allows a new flock, and a full one can be destroyed.
    /// </summary>
    List<GameObject> _vultures = new List<GameObject>();

    Rect _creationRect;

    private void Start()
    {
        _creationRect = GetComponent<SceneryCreator>().CreationRect;

        StartCoroutine("InstantiateSandDust");
        StartCoroutine("InstantiateTumbleweed");
        StartCoroutine("InstantiateVultures");
    }

    IEnumerator InstantiateSandDust()
    {
        while (true)
        {
            // Each pass makes 10 dust objects, 5 of each prefab, placed at z -2.
            for (int i = 0; i < 5; i++)
            {
                InstantiateInRandomPosition(_sandDust1, -2);
                InstantiateInRandomPosition(_sandDust2, -2);
            }
            yield return new WaitForSeconds(Random.Range(20, 40));
        }
    }

    IEnumerator InstantiateTumbleweed()
    {
        while (true)
        {
            for (int i = 0; i < 5; i++)
            {
                InstantiateInRandomPosition(_tumbleweed, 0);
            }
            yield return new WaitForSeconds(Random.Range(20, 40));
        }
    }

    IEnumerator InstantiateVultures()
    {
        while (true)
        {
            // Checked every 5 seconds, so a flock of 20 appears or leaves up to 5 seconds late.
            // The empty-list test keeps a second flock from spawning.
            if (TravellersGroup.Instance.AreThereDyingTravelers() && _vultures.Count == 0)
            {
                for (int i = 0; i < 20; i++)
                {
                    _vultures.Add(InstantiateInRandomPosition(_vulture, 0));
                }
            }
            else if (!TravellersGroup.Instance.AreThereDyingTravelers() && _vultures.Count > 0)
            {
                foreach (GameObject go in _vultures)
                {
                    Destroy(go);
                }
                // Emptied so that a later dying traveller brings a new flock.
                _vultures.Clear();
            }
            yield return new WaitForSeconds(5);
        }
    }

    GameObject InstantiateInRandomPosition(GameObject prefab, float zPos)
    {
        // Only xMax is scaled, not the width. With xMin -10 and xMax 50, x falls between -10 and
        // 40.
        float xPos = Random.Range(_creationRect.xMin, _creationRect.xMax * 0.8f);
        float yPos = Random.Range(_creationRect.yMin, _creationRect.yMax);
        Vector3 position = new Vector3(xPos, yPos, zPos);
        return Instantiate(prefab, position, Quaternion.identity);
    }
}

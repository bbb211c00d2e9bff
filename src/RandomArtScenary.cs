/*
 * Randomizes the scenery on Awake. It first moves each art object to a distinct random spot. Then
 * a coroutine enables the torch animators one at a time, each with a random speed and a short
 * random gap.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class RandomArtScenary : MonoBehaviour
{

    [SerializeField] List<GameObject> _scenaryTorches;
    [SerializeField] List<Transform> _scenarySpots;
    [SerializeField] List<Transform> _artScenary;
    [SerializeField] List<Animator> _torchAnimators;

    void Awake()
    {
        SelectSpotForArt();
        StartCoroutine(nameof(TurnOnTorches));
    }

    private void ActivateTorch(int numberOfTorches)
    {
        for (int i = 0; i < _scenaryTorches.Count; i++)
        {
            _scenaryTorches[i].SetActive(false);
        }

        // This is the same list, not a copy, so RemoveAt takes torches out of _scenaryTorches
        // itself.
        var torchesAvailable = _scenaryTorches;
        for (int i = 0; i < numberOfTorches; i++)
        {
            int randomIndex = Random.Range(0, torchesAvailable.Count);
            torchesAvailable[randomIndex].SetActive(true);
            torchesAvailable.RemoveAt(randomIndex);

        }
    }
    private void SelectSpotForArt()
    {
        // This is the same list, so each chosen spot is removed from _scenarySpots itself. That
        // keeps spots distinct, and it needs at least as many spots as art objects.
        var spotsAvailable = _scenarySpots;
        for (int i = 0; i < _artScenary.Count; i++)
        {
            int randomIndex = Random.Range(0, spotsAvailable.Count);
            _artScenary[i].position = spotsAvailable[randomIndex].position;
            spotsAvailable.RemoveAt(randomIndex);
        }
    }

    private IEnumerator TurnOnTorches()
    {
        for (int i = 0; i < _torchAnimators.Count; i++)
        {
            _torchAnimators[i].speed = Random.Range(0.8f, 1.2f);
            _torchAnimators[i].enabled = true;
            // The float overload applies, so the gap is between 0 and 0.5 seconds.
            yield return new WaitForSeconds(Random.Range(0,0.5f));
        }
    }
}

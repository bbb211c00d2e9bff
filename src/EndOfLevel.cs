/*
 * When the player's y rises past this object's y, this runs once: it instantly kills every other
 * character more than 40 units from the player, then asks SceneChanger to load the scene named in
 * the inspector. Start must find an object tagged as the player before Update reads its position.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndOfLevel : MonoBehaviour
{
    [SerializeField]
    string _nextSceneName;

    Transform _player;
    bool _levelIsFinalized;

    private void Start()
    {
        _player = GameObject.FindWithTag(Tags.PLAYER).transform;
    }

    private void Update()
    {
        if (!_levelIsFinalized && _player.position.y > transform.position.y)
        {
            StartEndOfLevel();
        }
    }

    private void StartEndOfLevel()
    {
        // Set first so that Update, which keeps running while the next scene loads, cannot start
        // the end of the level a second time.
        _levelIsFinalized = true;
        KillTheDistantFollowers();
        SceneChanger.Instance.LoadScene(_nextSceneName);
    }

    private void KillTheDistantFollowers()
    {
        List<CharacterStatusController> characters = new List<CharacterStatusController>(FindObjectsOfType<CharacterStatusController>());
        CharacterStatusController protagonist = characters.Find(x => x.GetCharacterID == CharacterID.Player);
        // Removed so the player is never measured against itself or killed.
        characters.Remove(protagonist);
        for (int i = 0; i < characters.Count; i++)
        {
            float distance = Vector3.Distance(characters[i].GetPosition, protagonist.GetPosition);
            Debug.Log("distnace: " + distance);
            // For example, a follower 45 units away is killed, and one at 40 units survives.
            if (distance > 40)
            {
                characters[i].GetCharacterStatus().InstaKill();
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Editor-only red line from x -500 to 500 marking the trigger height.
        Gizmos.DrawLine(new Vector3(-500, transform.position.y), new Vector3(500, transform.position.y));
    }
}

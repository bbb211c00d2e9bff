/*
 * Holds one character's dialogue for the night and hands it to the presenter: the night-specific
 * dialogue first, and the general one on every later talk. LoadData reads both Ink assets and
 * resets the talked flag. If the traveller with this ID is dead, it hides the object; otherwise it
 * starts the idle animation after a random delay and at a random speed. A click reports the index
 * given by SetCallback to the registered callback.
 */
using System;
using System.Collections.Generic;
using Ink;
using UnityEngine;
public class ConversationPartner : MonoBehaviour
{
    [SerializeField] private CharacterID _characterID = CharacterID.Cubano;
    [SerializeField] private ConversationPresenter _conversationPresenter;

    [SerializeField] private TextAsset _generalConversation;
    [SerializeField] private List<TextAsset> _nightsConversations;

    [SerializeField] Animator _partnerAnimator;
    /// <summary>
    /// Holds the list position the detector assigned; StartConversation on the detector uses it to
    /// index back into its list.
    /// </summary>
    private int _indexPartner = -1;
    private bool _talkedInNight = false;

    private List<DataConversation> _dataGeneralConversations;
    private List<DataConversation> _dataNightConversations;

    private Action<int> _onClick;

    public void LoadData(int night, List<CharacterStatus> characters)
    {
        ReaderInkConversation reader = new ReaderInkConversation();
        _dataGeneralConversations = reader.GetDataFromInkAsset(_generalConversation);
        // The night number indexes this list directly, so it needs an entry for every night it is
        // called with.
        _dataNightConversations = reader.GetDataFromInkAsset(_nightsConversations[night]);
        _talkedInNight = false;
        var actualCharacter = characters.Find(x => x.CharacterID == _characterID);
        if(!actualCharacter.IsAlive)
        {
            gameObject.SetActive(false);
            return;
        }
        if(_partnerAnimator)
        {
            StartCoroutine(nameof(TurnOnAnimation));
        }
    }

    public void SetCallback(Action<int> onClick,int indexPartner)
    {
        _onClick = onClick;
        _indexPartner = indexPartner;
    }
    public void StartConversation(Action onEndConversation)
    {
        // The first talk of the night sets the flag, so every later talk replays the general
        // dialogue until LoadData resets it.
        if (_talkedInNight)
        {
            _conversationPresenter.StartConversation(_dataGeneralConversations, onEndConversation);
            return;
        }
        _talkedInNight = true;
        _conversationPresenter.StartConversation(_dataNightConversations, onEndConversation);
    }
    private void OnMouseUp()
    {
        _onClick.Invoke(_indexPartner);
    }

    private System.Collections.IEnumerator TurnOnAnimation()
    {
        _partnerAnimator.enabled = false;
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 1f));
        // A random speed between 0.5 and 1.5, together with the random start delay, keeps partners
        // that share a clip out of step.
        _partnerAnimator.speed = UnityEngine.Random.Range(0.5f, 1.5f);
        _partnerAnimator.enabled = true;
    }
}

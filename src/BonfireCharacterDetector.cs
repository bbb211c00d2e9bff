/*
 * Routes requests to open a bonfire conversation and lets only one run at a time. A request comes
 * either from a tap on a partner or from the A key. LoadData must run first: it loads each
 * partner's data for the night, registers a tap callback carrying the partner's list index, finds
 * the fade controller and clears the busy flag. Starting a conversation sets that flag and passes
 * OnEndConversation, which clears it again. CanCallConversation also blocks requests while the
 * confirmation panel shows, a fade runs or the opening sequence is still playing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class BonfireCharacterDetector : MonoBehaviour
{
    [SerializeField] private List<ConversationPartner> _conversationPartners = new();
    [SerializeField] private BonfireSceneChanger _bonfireSceneChanger;
    [SerializeField] private InitializatorScene _initializatorScene;
    private FadeImageSceneChanger _fadeImageSceneChanger;
    /// <summary>
    /// Starts true so nothing can open before LoadData. Because &amp;&amp; stops at the first false
    /// term, it also keeps CanCallConversation from reading _fadeImageSceneChanger, which is null
    /// until LoadData sets it.
    /// </summary>
    private bool _isBusy = true;
    /// <summary>
    /// Only ever grows, and it is reduced modulo the list size when used; with 3 partners and
    /// _counter at 4, the A key tries index 1 first.
    /// </summary>
    private int _counter = 0;
    public void LoadData(int night)
    {
        for (int index = 0; index < _conversationPartners.Count; index++)
        {
            _conversationPartners[index].LoadData(night,TravellersGroup.Instance.GetAllTravellers());
            _conversationPartners[index].SetCallback(DetectTapInCharacter,index);
        }
        _fadeImageSceneChanger = FindObjectOfType<FadeImageSceneChanger>();
        _isBusy = false;
    }
    /// <summary>
    /// Skips every CanCallConversation check and leaves _counter alone, so the keyboard order is
    /// not moved by a forced talk.
    /// </summary>
    public void ForceConversation(ConversationPartner partner)
    {
        _isBusy = true;
        partner.StartConversation(OnEndConversation);
    }
    private void Update()
    {
        if(CanCallConversation())
        {
            if(Input.GetKeyDown(KeyCode.A))
            {
                // Each started conversation raises _counter, so repeated presses go through the
                // partners in list order, passing over those hidden because they are dead.
                for (int tries = 0; tries < _conversationPartners.Count; tries++, _counter++)
                {
                    if (_conversationPartners[_counter%_conversationPartners.Count].gameObject.activeInHierarchy)
                    {
                        StartConversation(_counter%_conversationPartners.Count);
                        break;
                    }
                }
            }
        }
    }
    private void DetectTapInCharacter(int index)
    {
        if (CanCallConversation())
        {
            StartConversation(index);
        }
    }
    private void StartConversation(int indexPartner)
    {
        _isBusy = true;
        _conversationPartners[indexPartner].StartConversation(OnEndConversation);
        _counter++;
    }

    private void OnEndConversation()
    {
        _isBusy = false;
    }
    private bool CanCallConversation()
    {
        return (!_isBusy && !_bonfireSceneChanger.IsShowingConfirmationScreen
            && !_fadeImageSceneChanger.IsInFade&&_initializatorScene.IsEndOfStartingScene);
    }
}

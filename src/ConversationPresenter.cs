using System;
using System.Collections.Generic;
using Ink;
using UnityEngine;
public class ConversationPresenter : MonoBehaviour
{
    [SerializeField] private ConversationUI _conversationUI;
    [SerializeField] private ConversationUINoCanvas _conversationUINoCanvas;
    private List<DataConversation> _dataConversations;

    private Action _onEndConversation;
    private bool _isInConversation = false;
    public bool IsInConversation
    {
        get { return _isInConversation; }
    }
    private int _currentIndexConversation;
    public void StartConversation(List<DataConversation> data,Action onEndConversation)
    {
        _onEndConversation = onEndConversation;
        _isInConversation = true;
        _dataConversations = data;
        _currentIndexConversation = 0;
        string playerName = "Clara";
        // The first portraitID that is not Clara names the other speaker; if every line is
        // Clara's, an error is logged and Clara is used.
        string otherCharacter = GetCharacter();
        _conversationUI.StartConversation(playerName, otherCharacter);
        // Reads index 0 straight away, so the list must hold at least one line.
        _conversationUI.SetConversationInfo(_dataConversations[_currentIndexConversation], TouchScreen);
        _conversationUINoCanvas.SetConversationInfo(_dataConversations[_currentIndexConversation]);
    }

    private string GetCharacter()
    {
        foreach (var conversation in _dataConversations)
        {
            if(!string.Equals(conversation.portraitID, "Clara"))
            {
                return conversation.portraitID;
            }
        }
        Debug.LogError("No found initial Character for conversation");
        return "Clara";
    }

    private void TouchScreen()
    {
        _currentIndexConversation++;
        // With 3 lines, the third touch raises the index to 3, which is not below 3, so the
        // conversation ends.
        if(_currentIndexConversation>=_dataConversations.Count)
        {
            _isInConversation = false;
            _conversationUI.EndConversation();
            _conversationUINoCanvas.EndConversation();
            _onEndConversation?.Invoke();
            return;
        }
        
        // TouchScreen is registered again with each line, so every touch advances exactly one
        // step.
        _conversationUI.SetConversationInfo(_dataConversations[_currentIndexConversation],TouchScreen);
        _conversationUINoCanvas.SetConversationInfo(_dataConversations[_currentIndexConversation]);
    }
}

/*
 * Drives a two-sided dialogue panel. StartConversation sets both portraits to their Serious sprite
 * and shows the panel. Each SetConversationInfo call shows the speaker's name on one side,
 * highlights the speaker's portrait, dims the other, sets the line's text and stores a one-shot
 * continuation callback. That callback fires once, from OnButtonNextCalled or a Space press in
 * Update. The panel hides itself on Awake until a conversation starts, and EndConversation hides
 * it again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class ConversationUI : MonoBehaviour
{
    // PORTRAITS MEMBERS
    [SerializeField]
    private Image _leftPortrait;
    [SerializeField]
    private Image _rightPortrait;

    // CONVERSATION DATA MEMBERS
    [SerializeField]
    private RectTransform _conversationBG;
    [SerializeField]
    protected TextMeshProUGUI _conversationText;
    [SerializeField]
    protected TextMeshProUGUI _leftCharacterName;
    [SerializeField]
    private TextMeshProUGUI _rightCharacterName;
    [SerializeField]
    private GameObject _leftCharacterNameBG;
    [SerializeField]
    private GameObject _rightCharacterNameBG;

    // UTILS
    [SerializeField]
    private PortraitsData _portraitData;
    [SerializeField]
    private Color _highlightColor = Color.white;
    [SerializeField]
    private Color _overshadowColor = Color.white;
    /// <summary>
    /// The silent portrait shrinks to 95% size; HighlightPortrait restores it to Vector3.one.
    /// </summary>
    private Vector3 _scaleOverShadowPortrait = new Vector3(0.95f, 0.95f, 0.95f);
    /// <summary>
    /// Null means no line is waiting for input, so Update only polls Space while this is set.
    /// </summary>
    private Action _onButtonNextCalled = null;

    #region PRIVATE UNITY METHODS
    private void Awake()
    {
        gameObject.SetActive(false);
    }
    #endregion

    #region PUBLIC UNITY METHODS
    public void EndConversation()
    {
        gameObject.SetActive(false);
    }

    public void StartConversation(string idLeft, string idRight)
    {
        ChangeSprite(_leftPortrait, idLeft, DataConversation.CharacterFeeling.Serious);
        ChangeSprite(_rightPortrait, idRight, DataConversation.CharacterFeeling.Serious);

        gameObject.SetActive(true);
    }

    public void SetConversationInfo(DataConversation data, Action onButtonNextCalled)
    {
        SetCharactersNames(data.isLeft, data.characterName);

        SetPortraits(data.isLeft, data.portraitID, data.feeling);

        SetConversation(data.isLeft, data.conversationText);

        _onButtonNextCalled = onButtonNextCalled;
    }
    
    public void OnButtonNextCalled()
    {
        // Clearing the field before invoking lets the callback install the next line's callback
        // through SetConversationInfo without it being wiped, and a repeated press before then
        // does nothing.
        Action nextEvent = _onButtonNextCalled;
        _onButtonNextCalled = null;

        if (nextEvent != null)
        {
            nextEvent();
        }
    }
    #endregion

    private void Update()
    {
        if (_onButtonNextCalled != null && Input.GetKeyDown(KeyCode.Space))
        {
            OnButtonNextCalled();
        }
    }

    #region SETTER DATA
    protected virtual void SetCharactersNames(bool isLeft, string characterName)
    {
        // With isLeft true, the left label gets the name and its background shows, while the right
        // label is emptied and its background hidden; false mirrors this.
        _leftCharacterName.text = isLeft ? characterName : "";
        _leftCharacterNameBG.SetActive(isLeft);

        _rightCharacterName.text = isLeft ? "" : characterName;
        _rightCharacterNameBG.SetActive(!isLeft);
    }

    protected virtual void SetPortraits(bool isLeft, string portraitID, DataConversation.CharacterFeeling feeling)
    {
        HighlightPortrait(isLeft ? _leftPortrait : _rightPortrait, portraitID, feeling);
        // Only the speaker's sprite is replaced; the silent side keeps whatever sprite it last
        // had.
        OvershadowPortrait(isLeft ? _rightPortrait : _leftPortrait);
    }

    private void HighlightPortrait(Image portrait, string portraitID, DataConversation.CharacterFeeling feeling)
    {
        ChangeSprite(portrait, portraitID, feeling);
        portrait.color = _highlightColor;
        portrait.rectTransform.localScale = Vector3.one;
    }

    private void ChangeSprite(Image portrait, string portraitID, DataConversation.CharacterFeeling feeling)
    {
        portrait.sprite = _portraitData.GetPortraitByIdAndFeeling(portraitID, feeling);
    }

    private void OvershadowPortrait(Image portrait)
    {
        portrait.color = _overshadowColor;
        portrait.rectTransform.localScale = _scaleOverShadowPortrait;
    }

    protected virtual void SetConversation(bool isLeft, string conversation)
    {
        _conversationText.text = conversation;
    }
    #endregion
}

/*
 * Shows two animated character figures during a conversation, enlarging the current speaker and
 * shrinking the other. Start caches the two animators' GameObjects and hides every object in
 * goToShow. Each SetConversationInfo shows them again, clears the speaker's three emotion bools,
 * sets the bool matching the line's feeling and rescales both figures. EndConversation hides them.
 * The rescaling uses the cached GameObjects, so Start must run before the first line arrives.
 */
using System.Collections.Generic;
using UnityEngine;
public class ConversationUINoCanvas : MonoBehaviour
{
    private const string ANIM_PARAMETER_HAPPY = "Happy";
    private const string ANIM_PARAMETER_SAD = "Sad";
    private const string ANIM_PARAMETER_NOSTALGIA = "Nostalgia";
    /// <summary>
    /// Uniform scale for the speaker; the listener gets _overshadowSizeScalar, 0.7, on every axis.
    /// </summary>
    private const float _highlightSizeScalar = 0.85f;
    private const float _overshadowSizeScalar = 0.7f;
    [SerializeField] private Animator _leftAnimator;
    [SerializeField] private Animator _rightAnimator;
    private GameObject _leftCharacter;
    private GameObject _rightCharacter;
    [SerializeField] private List<GameObject> goToShow;
    void Start()
    {
        _leftCharacter = _leftAnimator.gameObject;
        _rightCharacter = _rightAnimator.gameObject;
        SetActiveObjects(false);
    }
    public void EndConversation()
    {
        SetActiveObjects(false);
    }
    public void SetConversationInfo(DataConversation data)
    {
        SetActiveObjects(true);
        Animator animator = SelectAnimatorSide(data.isLeft);
        // Clearing first leaves at most one emotion bool true. Only the speaker's animator is
        // touched, so the listener keeps whatever feeling it last had.
        CancelAllAnimation(animator);
        SetAnimation(animator, data.feeling);
        ChangeSizeObjects(data.isLeft);
    }
    private Animator SelectAnimatorSide(bool isLeft)
    {
        if (isLeft)
        {
            return _leftAnimator;
        }
        return _rightAnimator;
    }
    private void CancelAllAnimation(Animator animator)
    {
        animator.SetBool(ANIM_PARAMETER_HAPPY, false);
        animator.SetBool(ANIM_PARAMETER_SAD, false);
        animator.SetBool(ANIM_PARAMETER_NOSTALGIA, false);
    }
    private void SetAnimation(Animator animator, DataConversation.CharacterFeeling feeling)
    {
        // None and Serious set no bool, so after the clear above the animator is left with all
        // three false.
        switch (feeling)
        {
            case DataConversation.CharacterFeeling.Happy:
                animator.SetBool(ANIM_PARAMETER_HAPPY, true);
                break;
            case DataConversation.CharacterFeeling.Sad:
                animator.SetBool(ANIM_PARAMETER_SAD, true);
                break;
            case DataConversation.CharacterFeeling.Nostalgia:
                animator.SetBool(ANIM_PARAMETER_NOSTALGIA, true);
                break;
        }
    }
    private void ChangeSizeObjects(bool isLeft)
    {
        GameObject highlightCharacter = isLeft ? _leftCharacter : _rightCharacter;
        GameObject overShadowCharacter = isLeft ? _rightCharacter : _leftCharacter;
        // The sign of x is kept so a figure mirrored with a negative scale stays mirrored; an x of
        // -1 becomes -0.85 when that figure speaks.
        float characterSign = Mathf.Sign(highlightCharacter.transform.localScale.x);
        highlightCharacter.transform.localScale = new Vector3(characterSign * _highlightSizeScalar, _highlightSizeScalar, _highlightSizeScalar);
        characterSign = Mathf.Sign(overShadowCharacter.transform.localScale.x);
        overShadowCharacter.transform.localScale = new Vector3(characterSign * _overshadowSizeScalar, _overshadowSizeScalar, _overshadowSizeScalar);
    }
    private void SetActiveObjects(bool newState)
    {
        foreach (var item in goToShow)
        {
            item.SetActive(newState);
        }
    }

}

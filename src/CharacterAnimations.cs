/*
 * Swaps the object's own sprite for a spawned art prefab and drives that prefab's Animator from
 * movement input. Start hides the host SpriteRenderer, instantiates the prefab as a child and
 * faces it down. ShowRunAnimation depends on those references, so Start must have run first. It
 * sets IS_RUNNING and a direction code from 1 to 4 taken from the stronger input axis.
 */
using UnityEngine;
public class CharacterAnimations : MonoBehaviour
{
    [SerializeField] Animator _artPrefab;

    private const string IS_RUNNING_ANIM_PARAM = "IS_RUNNING";
    private const string DIRECTION_ANIM_PARAM = "DIRECTION";
    private const int TOP = 1;
    private const int DOWN = 2;
    private const int LEFT = 3;
    private const int RIGHT = 4;
    private SpriteRenderer _bodySpriteRenderer;
    private Animator _animator;

    void Start()
    {
        GetComponent<SpriteRenderer>().enabled = false;
        var newCharacterArt = Instantiate(_artPrefab, transform);
        _animator = newCharacterArt.GetComponent<Animator>();
        _bodySpriteRenderer = newCharacterArt.GetComponentInChildren<SpriteRenderer>();
        _animator.SetInteger(DIRECTION_ANIM_PARAM, DOWN);
    }
    public void ShowRunAnimation(float horizontalDirection, float verticalDirection)
    {
        // Zero input stops running but leaves DIRECTION as it was, so the idle pose faces the last
        // way moved.
        if (horizontalDirection == 0 && verticalDirection == 0)
        {
            _animator.SetBool(IS_RUNNING_ANIM_PARAM, false);
            return;
        }
        _animator.SetBool(IS_RUNNING_ANIM_PARAM, true);
        // Equal magnitudes fall to the vertical branch; input (1, 1) gives TOP.
        if (Mathf.Abs(horizontalDirection) > Mathf.Abs(verticalDirection))
        {
            if (horizontalDirection > 0)
            {
                // Only RIGHT flips the body sprite on X. LEFT and both vertical cases reset the
                // flip, so a stale flip never carries over.
                _bodySpriteRenderer.flipX = true;
                _animator.SetInteger(DIRECTION_ANIM_PARAM, RIGHT);

            }
            else
            {
                _bodySpriteRenderer.flipX = false;
                _animator.SetInteger(DIRECTION_ANIM_PARAM, LEFT);

            }
        }
        else
        {
            _bodySpriteRenderer.flipX = false;
            if (verticalDirection > 0)
            {
                _animator.SetInteger(DIRECTION_ANIM_PARAM, TOP);

            }
            else
            {
                _animator.SetInteger(DIRECTION_ANIM_PARAM, DOWN);
            }
        }
    }
}

/*
 * Sets the sprite's sorting order to 100 minus its floored y, so lower objects draw in front. For
 * example, y 3.7 gives order 97.
 */
using UnityEngine;

public class SpriteRenderLayer : MonoBehaviour
{
    SpriteRenderer _spriteRenderer;
    int _yPosition;

    private void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        SetSortingOrderByYPosition();
    }

    private void Update()
    {
        if (Mathf.FloorToInt(transform.position.y) != _yPosition)
        {
            SetSortingOrderByYPosition();
        }
    }

    private void SetSortingOrderByYPosition()
    {
        _yPosition = 100 - Mathf.FloorToInt(transform.position.y);
        _spriteRenderer.sortingOrder = _yPosition;
    }
}

/*
 * Fades the alpha of one image towards a target over _fadeDuration, one step per frame in a
 * coroutine, and then calls the callback it was given. IsInFade is true from the first step until
 * the final colour is set.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Fades the full-screen black image of the scene; IsInFade is true while a fade runs.
/// </summary>
public class FadeImageSceneChanger : MonoBehaviour
{
    [SerializeField] private Image _fadeImage;
    [SerializeField] private float _fadeDuration = 1f;
    private bool _isInFade = false;
    public bool IsInFade
    {
        get { return _isInFade; }
    }
    public void SetImageFade(float alpha)
    {
        Color color = _fadeImage.color;
        _fadeImage.color = new Color(color.r, color.g, color.b, alpha);
    }
    public void DoFadeForImage(float alpha, Action onEndFade)
    {
        StartCoroutine(Fade(alpha, onEndFade));
    }
    private IEnumerator Fade(float alpha, Action onEndFade)
    {
        _isInFade = true;
        Color initialColor = _fadeImage.color;
        Color targetColor = new Color(initialColor.r, initialColor.g, initialColor.b, alpha);
        float elapsedTime = 0f;
        // Each frame moves the colour by deltaTime / _fadeDuration, so a one-second fade at 0.05 s
        // steps takes about twenty frames. With a duration of 0 the loop is skipped and the target
        // is set at once.
        while (elapsedTime < _fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            _fadeImage.color = Color.Lerp(initialColor, targetColor, elapsedTime / _fadeDuration);
            yield return null;
        }
        _fadeImage.color = targetColor;
        _isInFade = false;
        // The callback runs after IsInFade is cleared, so code it calls sees the fade as over.
        onEndFade?.Invoke();
    }
}

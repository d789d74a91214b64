using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen fader of a scene: fades its image in to cover the screen, or out to clear it. Instance is
/// null where the scene has none.
/// </summary>
public class FadeManager : MonoBehaviour
{
    public static FadeManager Instance { get; private set; }

    public Image fadeImage;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void Fade(bool fadeIn, float duration)
    {
        StopAllCoroutines();
        StartCoroutine(FadeRoutine(fadeIn ? 1f : 0f, duration));
    }

    private IEnumerator FadeRoutine(float targetAlpha, float duration)
    {
        fadeImage.gameObject.SetActive(true);
        Color color = fadeImage.color;
        float startAlpha = color.a;
        for (float time = 0f; time < duration; time += Time.deltaTime)
        {
            color.a = Mathf.Lerp(startAlpha, targetAlpha, time / duration);
            fadeImage.color = color;
            yield return null;
        }
        color.a = targetAlpha;
        fadeImage.color = color;
        fadeImage.gameObject.SetActive(targetAlpha > 0f);
    }
}

/*
 * Splash screen that fades the image in from transparent white over fadeDuration and out again,
 * then loads the GameStart scene in place of the current one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UISplashScreen : MonoBehaviour
{
    public Image image;
    public float fadeDuration;

    void Start()
    {
        image.color = new Color(1, 1, 1, 0);
        image.DOFade(1, fadeDuration).OnComplete(() =>
            {
                image.DOFade(0, fadeDuration).OnComplete(() => { SceneManager.LoadScene("GameStart"); });
            }
        );
    }

    /// <summary>
    /// Loads GameStart additively; once that finishes, shows the loading screen and clears the
    /// splash flag.
    /// </summary>
    System.Collections.IEnumerator WaitLoadScene()
    {
        var operation = SceneManager.LoadSceneAsync("GameStart", LoadSceneMode.Additive);
        yield return operation;
        MonoSingleton<SceneLoader>.Instance.ShowLoadingScreen();

        MonoSingleton<SceneLoader>.Instance.splashScene = false;
    }
}

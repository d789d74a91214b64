/*
 * Starts the Facebook login flow. It shows the background window if one exists and subscribes that
 * window to the login result so it can close itself, then asks the scene loader to start Facebook.
 * OnDestroy removes that same subscription.
 */
using UnityEngine;

public class FacebookLoginButton : MonoBehaviour
{

    void Awake()
    {

    }

    void Start()
    {
		
    }

    public void FacebookLogin()
    {
        UIFacebookBackGround fbBackground = MonoSingleton<UIMainController>.Instance.GetWindow<UIFacebookBackGround>("FacebookBackground");
        if (fbBackground != null)
        {
            fbBackground.gameObject.SetActive(true);
            // The window's CloseWindow also removes this handler when it runs.
            FacebookActions.OnFbLogin += fbBackground.CloseFbNativeLoginWindowCallBack;
        }
        MonoSingleton<SceneLoader>.Instance.StartFacebook();
    }

    private void OnDestroy()
    {
        UIFacebookBackGround fbBackground = MonoSingleton<UIMainController>.Instance.GetWindow<UIFacebookBackGround>("FacebookBackground");
        if (fbBackground != null)
            FacebookActions.OnFbLogin -= fbBackground.CloseFbNativeLoginWindowCallBack;
    }

}

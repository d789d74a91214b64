/*
 * On Start and when StartGameAction is called, shows the SceneLoader loading screen and clears its
 * splashScene flag.
 */
using UnityEngine;

public class MenuStartGameButton : MonoBehaviour
{
	private void Start()
	{
		MonoSingleton<SceneLoader>.Instance.ShowLoadingScreen();
		MonoSingleton<SceneLoader>.Instance.splashScene = false;
	}

	public void StartGameAction()
	{
		MonoSingleton<SceneLoader>.Instance.ShowLoadingScreen();
		MonoSingleton<SceneLoader>.Instance.splashScene = false;
	}
}

/*
 * Test hooks that report a match-3 level as completed or failed to GameController, then load build
 * scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestMatch3Progres : MonoBehaviour
{
	public void CompleteLevelMatch3() 
	{
		GameController.Instance.CompleteMatch3Level(1, 50);
		SceneManager.LoadScene(1);
	}
  
	public void FailLevelMatch3() 
	{
		GameController.Instance.TrySubstractHeart();
		SceneManager.LoadScene(1);
	}
}

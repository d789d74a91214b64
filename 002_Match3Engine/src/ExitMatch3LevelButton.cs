/*
 * Button handler that asks the game controller to quit the current match-3 level.
 */
using UnityEngine;

public class ExitMatch3LevelButton : MonoBehaviour
{
    public void ExitLevel()
    {
        MonoSingleton<GameController>.Instance.QuitMatch3Level();
    }
}

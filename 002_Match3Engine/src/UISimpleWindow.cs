/*
 * Subscribes to active-scene changes on creation and unsubscribes on the first change, unless an
 * override skips the base call.
 */
using UnityEngine.SceneManagement;

public class UISimpleWindow : UIBaseWindow
{
    protected override void CreateWindow()
    {
        base.CreateWindow();
        SceneManager.activeSceneChanged += SceneChanged;
    }

    protected virtual void SceneChanged(Scene arg0, Scene scene)
    {
        SceneManager.activeSceneChanged -= SceneChanged;
    }
}

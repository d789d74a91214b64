/*
 * The first time the object is enabled, fills a list with one cloned button per text asset under
 * Resources/Saves; the flag makes later enables skip this.
 */
using TMPro;
using UnityEngine;

public class TestLoadSave : MonoBehaviour
{
    public TestLoadSaveButton templateButton;

    private bool _isInitialize;

    public void OnEnable()
    {
        if (_isInitialize)
            return;
        var listOfSave = Resources.LoadAll<TextAsset>("Saves");
        for (int i = 0; i < listOfSave.Length; i++)
        {
            TestLoadSaveButton button = this.InstantiateClone<TestLoadSaveButton>(templateButton);
            button.SetSave(listOfSave[i]);
        }

        _isInitialize = true;
    }
}

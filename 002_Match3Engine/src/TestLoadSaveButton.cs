/*
 * Shows a save asset's name; when used, parses its JSON into user progress, stores it locally,
 * uploads it, soft-resets the game and loads the garden.
 */
using TMPro;
using UnityEngine;

public class TestLoadSaveButton : MonoBehaviour
{
    public TextMeshProUGUI text;
    public TextAsset save;

    public void SetSave(TextAsset asset)
    {
        save = asset;
        text.text = save.name;
    }

    public void OnUse()
    {
        Debug.Log(save.name);
        SaveUserData userData = JsonUtility.FromJson<SaveUserData>(save.text);
        GlobalStorageController.Instance.LocalStorage.SaveUserProgress(userData);
        GameServer.Instance.UploadSave(userData);
        MonoSingleton<GameController>.Instance.SoftReset();
        MonoSingleton<SceneLoader>.Instance.LoadGarden();
    }
}

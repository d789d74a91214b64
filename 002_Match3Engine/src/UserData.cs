/*
 * Save record for the camera position, language code and user inputs. Update reads them from the
 * camera, the language and the game controller; Apply writes them back.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class UserData : BaseData
{
    [Serializable]
    public struct UserInput
    {
        public string key;
        public string name;
    }

    public string langCode;
    public Vector3 cameraPosition = Vector3.zero;
    public List<UserInput> userInputs = new List<UserInput>();
    public string lastSaveTime;

    public override void Update()
    {
        cameraPosition = CameraController.Instance.GetPosition();
        langCode = Language.CurrentLanguage().ToString().ToLower();
        userInputs = MonoSingleton<GameController>.Instance.GetUserInputDict();
    }

    public override void Apply()
    {
        base.Apply();

        // A zero camera position counts as not saved, so the camera is not moved to the origin.
        if (CameraController.Instance != null && cameraPosition != Vector3.zero)
        {
            CameraController.Instance.ImmediateMoveCameraToPosition(cameraPosition);
        }

        MonoSingleton<GameController>.Instance.SetUserInputDict(userInputs);

        // An empty code keeps the current language.
        if (!string.IsNullOrEmpty(langCode))
        {
            Language.SwitchLanguage(langCode);
        }
    }
}

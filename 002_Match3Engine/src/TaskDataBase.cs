/*
 * Asset of match3 task definitions looked up by id or name; the choice of icon and localization
 * key depends on whether the current match3 type is Training and whether an event reskin is
 * active.
 */
using System.Collections.Generic;
using Match3Engine;
using UnityEngine;

[CreateAssetMenu(menuName = "Match3/Builder/TaskDataBase")]
public class TaskDataBase : ScriptableObject
{
    public bool NeedEventReskin
    {
        get
        {
            // An event reskin counts as active whenever the event controller returns any reskin
            // part.
            return MonoSingleton<GameController>.Instance.EventController.GetMatch3ReskinPart() != null;
        }
    }

    [System.Serializable]
    public class TaskData
    {
        public string name;
        public int id;

        public string localizationKey;

        public string localizationTrainingKey;

        public Sprite icon;

        public Sprite trainingIcon;

        public Sprite eventIcon;

        public float nearWinValue;
    }

    public float generalNearWinValue = 3f;
    public List<TaskData> taskDatas = new List<TaskData>();

    public string GetNameByID(int id)
    {
        return taskDatas.Find(x => x.id == id).name;
    }

    public int GetIDByName(string name)
    {
        var data = taskDatas.Find(x => x.name == name);

        // An unknown name maps to id 0.
        if (data != null)
            return data.id;

        return 0;
    }

    public string GetLocalizationKeyByID(int id)
    {
        var data = taskDatas.Find(x => x.id == id);

        // Training levels use the training key, every other type uses the regular key.
        return LevelLoadController.Match3Type != Match3Type.Training ? data.localizationKey : data.localizationTrainingKey;
    }

    public Sprite GetIconByID(int id)
    {
        var data = taskDatas.Find(x => x.id == id);

        // The event icon takes precedence over the normal and training icons, but only when one is
        // set; otherwise the usual choice applies.
        if (NeedEventReskin)
        {
            if (data.eventIcon != null)
                return data.eventIcon;
        }

        return LevelLoadController.Match3Type != Match3Type.Training ? data.icon : data.trainingIcon;
    }

    public float GetNearWinValueByID(int id)
    {
        return taskDatas.Find(x => x.id == id).nearWinValue;
    }
}

/*
 * Points the listed characters at an event-specific idle chapter while the event runs. StartEvent
 * looks each entry up by name through GameController, sets its CharacterAI idle chapter and
 * reloads its start-game actions, and EndEvent does the same with an empty chapter. Entries whose
 * character isn't found or has no CharacterAI are skipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterIdlePart : EventPart
{
    [Serializable]
    public class CharacterIdlesData
    {
        public string name;
        public string idleChapter;
    }

    public List<CharacterIdlesData> characterDatas = new List<CharacterIdlesData>();

    public override void OnInit()
    {
    }

    public override void StartEvent()
    {
        base.StartEvent();
        StartIdle();
    }

    public void StartIdle()
    {
        for (int i = 0; i < characterDatas.Count; i++)
        {
            var data = characterDatas[i];
            var system = MonoSingleton<GameController>.Instance.GetCharacterByName(data.name);
            if (system != null && system.CharacterAI)
            {
                system.CharacterAI.idleChapter = data.idleChapter;
                system.CharacterAI.LoadStartGameActions();
            }
        }
    }

    public override void EndEvent()
    {
        base.EndEvent();
        for (int i = 0; i < characterDatas.Count; i++)
        {
            var data = characterDatas[i];
            var system = MonoSingleton<GameController>.Instance.GetCharacterByName(data.name);
            if (system != null && system.CharacterAI)
            {
                // The chapter is cleared to an empty string rather than to a saved earlier value,
                // so any chapter set before StartEvent is not restored.
                system.CharacterAI.idleChapter = string.Empty;
                system.CharacterAI.LoadStartGameActions();
            }
        }
    }
}

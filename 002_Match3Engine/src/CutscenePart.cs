/*
 * Base for event parts that play one cutscene once per event.
 */
using System;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using UnityEngine;

public abstract class CutscenePart : EventPart
{
    [NonSerialized]
    bool m_Viewed = false;
    public QuestObject cutScene;

    [NonSerialized]
    protected bool m_ShowBankAtFinish = false;

    /// <summary>
    /// Viewed is NonSerialized and is set only when the ActionManager's finish callback fires, so
    /// subclasses persist it through their own Save and Load.
    /// </summary>
    public bool Viewed
    {
        get { return m_Viewed; }
        set { m_Viewed = value; }
    }

    public override void OnInit()
    {
    }

    public virtual void PlayCutScene(QuestObject scene)
    {
        if (!EventItem.IsStarted())
            return;

        if (Viewed == true)
            return;

        if (scene == null)
        {
            Debug.LogWarning("Cutscene is null");
            return;
        }

        // Before playback, each action node in the first stage that implements ISpecialEventNode
        // is given this part's event item.
        var actions = cutScene.stage[0].action;

        for (int i = 0; i < actions.Count; i++)
        {
            if (actions[i] is ISpecialEventNode)
                (actions[i] as ISpecialEventNode).SetEvent(EventItem);
        }
        
        MonoSingleton<ActionManager>.Instance.PlayQuestObject(scene, new Quest(), false);
        ActionManager.AddOnFinishCallback(OnComplete);
    }

    public virtual void OnComplete()
    {
        Viewed = true;
    }
}

/*
 * Plays a tournament's opening cutscene once, choosing between a first-time scene and an
 * alternative. OnInit must run first: it binds the event item and the tournament part and reads
 * EventPrefs under saveKey. The viewed flag lives on the tournament item. Completion sets that
 * flag and also stores "1" under saveKey, so later inits pick alternativeCutscene. When
 * showPopupAtFinish is set, starting playback also queues the special-event popup at the end of
 * the action sequence.
 */
using System;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using UnityEngine;

[Serializable]
public class InitialCutscenePart
{
    [NonSerialized]
    protected bool m_AlreadyExist;
    [NonSerialized]
    protected bool m_IsEqualsSaveValue;
    private TournamentEventItem eventItem;
    private TournamentPart tournamentPart;

    private const string SAVE_VALUE = "1";
    
    public string saveKey = string.Empty;
    public QuestObject scene;
    
    public QuestObject alternativeCutscene;
    public bool showPopupAtFinish = true;
    public bool doNotWaitForFinishPopup = true;

    /// <summary>
    /// Reads as false and ignores writes until OnInit has supplied a tournament part.
    /// </summary>
    public bool Viewed
    {
        get
        {
            if (tournamentPart == null)
                return false;
            return tournamentPart.tournamentItem.ViewedStartCutscene;
        }
        set
        {
            if (tournamentPart == null)
                return;
            tournamentPart.tournamentItem.ViewedStartCutscene = value;
        }
    }

    public void OnInit(EventItem _eventItem, TournamentPart _tournamentPart)
    {
        eventItem = _eventItem as TournamentEventItem;
        tournamentPart = _tournamentPart;
        if (eventItem.EventPrefs == null)
        {
            m_AlreadyExist = false;
        }
        else
        {
            // With no prefs, or no stored string, m_IsEqualsSaveValue stays false and the main
            // scene is chosen.
            m_AlreadyExist = eventItem.EventPrefs.HasString(saveKey);
            if (m_AlreadyExist)
            {
                m_IsEqualsSaveValue = eventItem.EventPrefs.GetString(saveKey).Equals(SAVE_VALUE);
            }
        }
    }

    public void PlayCutScene()
    {
        // The alternative is also used when scene is null, even on a first play.
        if (!m_IsEqualsSaveValue && scene != null)
        {
            PlayCutSceneFinal(scene);
        }
        else if (alternativeCutscene != null)
        {
            PlayCutSceneFinal(alternativeCutscene);
        }
    }

    private void PlayCutSceneFinal(QuestObject scene)
    {
        if (!eventItem.IsStarted() || eventItem.IsEventEnd())
            return;

        if (Viewed == true)
            return;

        if (scene == null)
        {
            Debug.LogWarning("Cutscene is null");
            return;
        }
        MonoSingleton<ActionManager>.Instance.PlayQuestObject(scene, new Quest(), false);
        OnFinishCutscene();
        // The finish callback is registered at the end of the frame, after playback has started.
        InvokeHelper.Invoke(() =>
            {
                ActionManager.AddOnFinishCallback(OnComplete);
            }, new WaitForEndOfFrame()
        );
    }

    public void OnComplete()
    {
        Viewed = true;
        eventItem.EventPrefs.SetString(saveKey, SAVE_VALUE);
    }

    private void OnFinishCutscene()
    {
        if (!eventItem.IsEventEnd() && showPopupAtFinish)
        {
            OpenPopupNode openPopupNode = ScriptableObject.CreateInstance<OpenPopupNode>();
            eventItem.InitSpecialEventPopup();
            openPopupNode.SetWindowId(eventItem.GetSpecialEventPopup().nameId);
            openPopupNode.DoNotWaitForFinish = doNotWaitForFinishPopup;
            MonoSingleton<ActionManager>.Instance.AddNodeAtFinish(openPopupNode);
            eventItem.SendAnalyticsOnOpenPopup();
        }
    }
}

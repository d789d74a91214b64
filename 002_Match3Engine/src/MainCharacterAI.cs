/*
 * Runs a character's idle behaviour from weighted action stages read from IdleObject assets. The
 * Load methods clear current state, fill AvailableActions from an asset whose name is
 * characterName plus a suffix (and, for idle sets, chapter and day), then set AiIsRunning. While
 * running and not paused, Update advances the head of ActionQueue, or a pending click stage: it
 * updates the stage while running, removes it once finished, and otherwise starts it. An empty
 * queue is refilled by a weighted random pick from AvailableActions. Once per second Update
 * reloads the default set if the quest chapter has changed.
 */
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using Passers;
using Assets.Scripts.Quests;
using UnityEngine;

public class MainCharacterAI : MonoBehaviour, IActionOwner
{
    public bool MainCharacter;
    public bool AiIsRunning;
    public bool IsPaused;

    [Tooltip("If true, it will be use idle with name '[CharacterName]DefaultIdle'")]
    public bool IgnoreChapter;
    public string characterName;

    [Tooltip("If specified, it will be always used regardless of current progress. Has more priority then IgnoreChapter")]
    public string idleChapter;
    public string currentActionName;
    public string currentActionStage;

    public string currentClickStageName;

    private const string CONFIG_PATH = "CharacterActions";
    private const string ACTION_SCRIPTABLE_PATH = "CharacterActionsScriptableObjects";
    private const string ACTIONS_DEFAULT = "DefaultIdle";
    private const string ACTIONS_START_GAME = "OnStartGame";
    private const string ACTIONS_AFTER_MATCH3 = "OnReturnFromMatch3";
    private const string ACTIONS_CLICK = "ClickActions";
    private const string ACTIONS_AFTER_MATCH3_WIN = "OnMatch3Win";
    private const string ACTIONS_AFTER_MATCH3_LOSE = "OnMatch3Lose";

    public List<ActionStage> ActionQueue = new List<ActionStage>();// Actions to be performed
    /// <summary>
    /// Never read in this class.
    /// </summary>
    private ActionStage _previousStage;

    public Dictionary<string, ActionStage> AvailableActions = new Dictionary<string, ActionStage>();    // Action List

    public PassersData passerData { get; set; }

    public bool IsEnabled = true;

    private ActionStage currentClickStage;

    private string _currentChapterName = string.Empty;

    private float _conditionTimer;

    private bool _ClearAfterRun; //Удаляет заново добавляет стандартные дефолтные действия при завершении стадии 

    /// <summary>
    /// Reused buffer for the weighted pick, holding one entry per unit of weight.
    /// </summary>
    private List<string> _keys = new List<string>();

    public ActionStage GetCurrentAction()
    {
        if (ActionQueue.Count == 0)
        {
            return null;
        }

        return ActionQueue[0];
    }

    public void Start()
    {
        if (!IsEnabled)
            return;
        // Only the main character reacts to match-3 results. OnDisable unsubscribes
        // unconditionally, which is harmless in C# when nothing was added.
        if (MainCharacter)
            GameController.Instance.OnMatch3Completed += LoadAfterMatch3Actions;
    }

    void OnDisable()
    {
        if(GameController.HasInstance)
            GameController.Instance.OnMatch3Completed -= LoadAfterMatch3Actions;        
        // Disabling stops and drops any queued stages.
        ClearActionQueue();
    }

    public void RestoreFromCache()
    {
        if (GameController.Instance && GameController.Instance.Actions != null)
        {
            GameController.Instance.Actions.ReplayActions(characterName);
        }
    }

    public bool LoadDefaultActions()
    {
        ClearActions();
        var resultName = characterName;
        // Everything from the first space on is dropped; for example, "Guard Post" becomes
        // "Guard", and the name then becomes "GuardDefaultIdle".
        if (characterName.Contains(" "))
        {
            resultName = characterName.Remove(characterName.IndexOf(' '));
        }

        resultName += ACTIONS_DEFAULT;//"DefaultIdle"

        var actionName = GetDefaultActionName(resultName);

        // A random action from passer data, when one is available, replaces the chapter-based idle
        // name.
        if (this.passerData != null && this.passerData.CanGetRandomAction())
        {
            var randomActionData = this.passerData.GetRandomAction();
            actionName = randomActionData.name;
        }

        // The return value reflects only this asset; RestoreFromCache then replays actions cached
        // for this character by name.
        var result = AddActionStage(actionName);
        RestoreFromCache();
        _ClearAfterRun = false;
        if (ResourceManager.GetGeneralSettings().DebugMode)
            Debug.LogFormat("{0} Running", actionName);
        StartIdle();

        return result;
    }

    /// <summary>
    /// Example: name "GuardDefaultIdle", chapter "ch2", day 3 tries "GuardDefaultIdle_ch2_3"; if no
    /// such asset exists it uses "GuardDefaultIdle_ch2" without checking that one. With
    /// IgnoreChapter the name stays unchanged, and a non-empty idleChapter overrides both cases. It
    /// also records the chapter that Update watches for changes.
    /// </summary>
    public string GetDefaultActionName(string name)
    {
        _currentChapterName = QuestSystem.Instance.CurrentChaperId;
        int day = QuestSystem.Instance.GetCurrentChapter().CurrentDayId;
        string generatedName = string.Empty;
        if (!IgnoreChapter)
        {
            generatedName = string.Format("_{0}_{1}", _currentChapterName, day);
            if (!HasActionStages(name + generatedName))
                generatedName = string.Format("_{0}", _currentChapterName);
        }
        if (!string.IsNullOrEmpty(idleChapter))
            generatedName = string.Format("_{0}", idleChapter);
        return name + generatedName;
    }

    public void LoadStartGameActions()
    {
        ClearActions();
        // Falls back to the default idle set when the character has no start-game asset.
        if (!AddActionStage(characterName + ACTIONS_START_GAME)) //OnStartGame
        {
            LoadDefaultActions();
            return;
        }
        _ClearAfterRun = true;
        StartIdle();
    }

    public void LoadAfterMatch3Actions(bool win)
    {
        ClearActions();
        var path = characterName + (!win ? ACTIONS_AFTER_MATCH3_LOSE : ACTIONS_AFTER_MATCH3_WIN);
        var newPath = GetDefaultActionName(path);
        // The result is ignored. If the asset is missing, AvailableActions stays empty, and the
        // first Update with an empty queue reaches AddRandomActionToQueue, which loads the default
        // set.
        AddActionStage(newPath);
        _ClearAfterRun = true;
        StartIdle();
    }

    public void LoadClickActions()
    {
        // New collections are created rather than cleared, so StartClickAction can keep its
        // references to the old ones and put them back.
        AvailableActions = new Dictionary<string, ActionStage>();
        ActionQueue = new List<ActionStage>();
        var name = characterName + ACTIONS_CLICK; //ClickActions
        AddActionStage(name);
    }

    void ClearActions()
    {
        AvailableActions.Clear();
        Finish();
    }
    #region Controls
    public void StartIdle()
    {
        AiIsRunning = true;
    }

    public void BreakStage()
    {
        if (ActionQueue.Count > 0)
        {
            var actionStage = ActionQueue[0];
            if (AiIsRunning && actionStage.IsRunning)
                actionStage.Stop();
        }
    }

    /// <summary>
    /// Temporarily swaps in fresh collections, loads the click set and picks one stage at random.
    /// It then inserts that stage at the front of the saved queue and restores the saved
    /// collections. It runs only while the AI is running and no click stage is pending.
    /// </summary>
    public void StartClickAction()
    {
        if (AiIsRunning && currentClickStage == null)
        {
            var q = ActionQueue;
            var d = AvailableActions;
            LoadClickActions();
            AddRandomActionToQueue();
            if (ActionQueue.Count > 0)
            {
                currentClickStage = ActionQueue[0];
                q.Insert(0, currentClickStage);
            }
            AvailableActions = d;
            ActionQueue = q;
            AiIsRunning = true;
        }
    }

    public void AddStageToActionQueue(ActionStage actionStage, bool reset)
    {
        // The stage is queued only when its conditions hold. With reset, running stages are
        // stopped and the queue is emptied first.
        if ((actionStage.UpdateConditions()))
        {
            if (reset)
            {
                for (var i = 0; i < ActionQueue.Count; i++)
                {
                    if (ActionQueue[i].IsRunning)
                    {
                        ActionQueue[i].Stop();
                    }
                }
                ActionQueue.Clear();
            }
            ActionQueue.Add(actionStage);
        }
    }

    public void Finish()
    {
        ClearActionQueue();
        AiIsRunning = false;
    }

    void ClearActionQueue()
    {
        if (ActionQueue.Count > 0)
        {
            for (var i = 0; i < ActionQueue.Count; i++)
            {
                if (ActionQueue[i].IsRunning)
                {
                    ActionQueue[i].Stop();
                }
            }
            ActionQueue.Clear();
        }
    }
    #endregion
    public void Update()
    {
        if (ActionManager.Instance.IsPaused)
        {
            return;
        }
        if (!IsEnabled)
            return;
        if (ActionQueue.Count != 0)
        {
            currentActionName = ActionQueue[0].Name;
        }
        else
        {
            currentActionName = string.Empty;
        }

        _conditionTimer += Time.deltaTime;
        // The chapter check runs roughly once per second instead of every frame.
        if (_conditionTimer >1f)
        {
            if (!_currentChapterName.Equals(QuestSystem.Instance.CurrentChaperId))
                LoadDefaultActions();
            _conditionTimer = 0f;
        }
        
        if (AiIsRunning && !IsPaused)
        {
            var action = GetCurrentAction();
            // A pending click stage takes precedence over the head of the queue.
            if (currentClickStage != null)
                action = currentClickStage;
            if (action == null)
            {
                GetNextAction();
                return;
            }

            if (action.IsRunning)
            {
                action.Update();
                return;
            }

            if (action.IsFinished)
            {
                // The click stage was inserted at index 0, so removing the head also removes it
                // from the queue.
                currentClickStage = null;
                if (ActionQueue.Count > 0)
                {
                    ActionQueue.RemoveAt(0);
                    // One-off sets (start game, after match-3) switch back to the default idle set
                    // after one stage finishes.
                    if (_ClearAfterRun)
                    { 
                        LoadDefaultActions();
                    }
                }
            }

            if (!action.IsRunning)
            {
                action.Start();
            }
        }
    }
    #region AIControls
    /// <summary>
    /// Pausing force-finishes every queued stage and also clears AvailableActions, so after
    /// unpausing the next refill goes through LoadDefaultActions.
    /// </summary>
    public void Pause(bool a)
    {
        IsPaused = a;
        if (a && ActionQueue.Count > 0)
        {
            for (var i = 0; i < ActionQueue.Count; i++)
            {
                ActionQueue[i].ForceFinish();
            }
            ClearActions();
            ActionQueue.Clear();
        }
        if (!IsPaused)
        {
            AiIsRunning = true;
        }
    }

    /// <summary>
    /// Unlike Pause, disabling keeps AvailableActions; only the queue is stopped and emptied.
    /// </summary>
    public void Enable(bool a)
    {
        IsEnabled = a;
        if (!a && ActionQueue.Count > 0)
        {
            for (var i = 0; i < ActionQueue.Count; i++)
            {
                if (ActionQueue[i].IsRunning)
                {
                    ActionQueue[i].Stop();
                }
            }
            ActionQueue.Clear();
        }
    }
    #endregion
    
    #region AIQueueControll
    void GetNextAction()
    {
        if (ActionQueue.Count == 0)
        {
            AddRandomActionToQueue();
        }

        if (ActionQueue.Count > 0 && !GetCurrentAction().IsRunning)
        {
            ActionQueue[0].Start(); // Play next action
        }
    }

    void AddRandomActionToQueue()
    {
        // With no loaded actions, the default set is loaded first; if that asset is missing too,
        // nothing is queued.
        if (AvailableActions.Count == 0 && !LoadDefaultActions())
        {
            return;
        }
        _keys.Clear();

        foreach (var action in AvailableActions)
        {
            action.Value.UpdateConditions();
            var weight = action.Value.Weight;
            if (weight < 1)
                continue;
            // Example: weights A=2, B=0 and C=1 give keys [A, A, C]. Random.Range(0, 3) on ints
            // excludes 3, so A is chosen two times in three. Weights below 1 contribute no keys.
            for (int i = 0; i < weight; i++)
            {
                _keys.Add(action.Key);
            }
        }

        if (_keys.Count == 0)
        {
            return;
        }
        var index = UnityEngine.Random.Range(0, _keys.Count);
        // A duplicate is queued so the template stage in AvailableActions is never run itself.
        ActionQueue.Add(AvailableActions[_keys[index]].Duplicate());
    }

    #endregion
    #region ActionReadingFromAssets

    public void RemoveActionsStage(string name)
    {
        if (AvailableActions.ContainsKey(name))
            AvailableActions.Remove(name);
    }
    /// <summary>
    /// When two stages share a name, the one already present is kept. With cache set, the path is
    /// registered in GameController's pool so RestoreFromCache can replay it later.
    /// </summary>
    public bool AddActionStage(string path, bool cache = false)
    {
        var stages = ReadActionStagesFromAsset(path);
        if (stages == null) { return false; }

        foreach (var stage in stages)
        {
            var name = stage.Name;
            if (!AvailableActions.ContainsKey(name))
            {
                AvailableActions.Add(name, stage);
            }
        }
        if (cache)
        {
            GameController.Instance.Actions.AddActionsToPool(characterName, path);
        }
        return true;
    }

    bool HasActionStages(string path)
    {
        var idle = MonoSingleton<AssetBundlesLoader>.Instance.GetActionAsset(ACTION_SCRIPTABLE_PATH, path) as IdleObject;
        // Unity's implicit bool conversion returns false when the asset is absent or is not an
        // IdleObject.
        return idle;
    }

    List<ActionStage> ReadActionStagesFromAsset(string path)
    {
        var idle = MonoSingleton<AssetBundlesLoader>.Instance.GetActionAsset(ACTION_SCRIPTABLE_PATH, path) as IdleObject;
        if (!idle)
            return null;

        var stages = new List<ActionStage>();
        try
        {
            idle.GetActionStages(ref stages);
            for (var i = 0; i < stages.Count; i++)
            {
                stages[i].Owner = ActionStage.StageType.Character;
                stages[i].ActionOwner = this;
                // BaseWeight keeps the weight as read from the asset.
                stages[i].BaseWeight = stages[i].Weight;
            }
        }
        catch (System.Exception e)
        {
            // Any exception is logged and yields null, so AddActionStage returns false.
            Debug.LogError(e.Message);
            return null;
        }

        return stages;
    }
    #endregion

    /// <summary>
    /// Writes this component's name into the caller's variable only when it is non-empty.
    /// </summary>
    public bool TryRenameCharacterName(ref string characterName)
    {
        if (!string.IsNullOrEmpty(this.characterName))
        {
            characterName = this.characterName;
            return true;
        }
        return false;
    }
}

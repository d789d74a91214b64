/*
 * Runs a queue of action stages for quests and cutscenes as a singleton. Stages come from a
 * QuestObject asset through one of the ReadFromScriptableObject overloads, which tag each stage
 * with its quest and with this manager as owner; Start then launches the head stage. Each Update
 * advances running stages, drops the first finished one and restarts the new head. Once the queue
 * is empty, Stop clears state, fires the finish events and saves. IdleObject, defined at the end,
 * is an XML-serializable asset that turns its idle nodes into weighted stages.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Assets.Scripts.Core;
using Assets.Scripts.Quests;
using System.Xml.Serialization;
using UnityEngine.Events;

namespace Assets.Scripts.Cutscene
{
   
    class ActionManager : MonoSingleton<ActionManager>, IActionOwner
    {
        public string DebugActionList, DebugActionName;
        /// <summary>
        /// Only index 0 is ever started; later stages wait until the ones ahead of them are
        /// removed.
        /// </summary>
        private List<ActionStage> StageQueue;
        /// <summary>
        /// Set by Start and cleared by Stop; Update does nothing while it is false.
        /// </summary>
        public bool IsRunning = false;

        private bool _isPaused;
        public static UnityAction OnQueueFinished;
        /// <summary>
        /// One-shot listeners: Stop invokes them once and then drops them all, while
        /// OnQueueFinished listeners stay subscribed across runs.
        /// </summary>
        static Action OnFinishCallback;
        public bool IsPaused => _isPaused;
        public static void AddOnFinishCallback(Action action)
        {
            OnFinishCallback += action;
        }

        /// <summary>
        /// Creates the empty queue; every other member assumes StageQueue is non-null, so this must
        /// have run before any stage is added.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            StageQueue = new List<ActionStage>();
            IsRunning = false;
        }
        

        public void AddQuestStartFinalActions(Quest parent)
        {
            // The stage is built in code rather than loaded, so its ActionOwner stays unset and
            // its Owner keeps the enum default, StageType.Quest, which makes ActionStage.Start
            // pause the characters.
            ActionStage outStage = new ActionStage();
            outStage.ParentQuest = parent;
            // For a quest with Id q1 the stage is named q1_final_start_action.
            outStage.xmlName = parent.Id + "_final_start_action";
            outStage.Name = outStage.xmlName;

            ActionShowSpeedupWindow newAction = new ActionShowSpeedupWindow();
            newAction.Create(parent, outStage);

            outStage.ActionQueue.Add(newAction);

            // Appended at the tail, so it runs only after every stage already queued.
            StageQueue.Add(outStage);
        }

        public void AddQuestFinishFinalActions(Quest parent)
        {
            ActionTrackQuestCompleted trackFinishQuest = ScriptableObject.CreateInstance<ActionTrackQuestCompleted>();
            trackFinishQuest.parent = parent;
            // Flagged so the stage goes on starting its next waiting node instead of holding it
            // back behind this one.
            trackFinishQuest.DoNotWaitForFinish = true;
            // Lands in the last queued stage; on an empty queue the node is dropped, so call this
            // after the stages are loaded.
            AddNodeAtFinish(trackFinishQuest);
        }

        public void AddNodeAtFinish(ActionNode node)
        {
            if(StageQueue.Count == 0)
            {
                return;
            }

            ActionStage targetStage = StageQueue[StageQueue.Count - 1];
            node.ParentStage = targetStage;
            targetStage.ActionQueue.Add(node);
        }

        public bool ReadFromScriptableObject(string path, Quest parent, bool clear = true)
        {
            // Only the empty string is rejected here; a null path goes on to the asset lookup.
            if (path == string.Empty)
            {
                return false;
            }

            // Looks the asset up by name in the ActionsScriptableObjects bundle; the next overload
            // takes the bundle name as a parameter instead.
            var obj = MonoSingleton<AssetBundlesLoader>.Instance.GetActionAsset("ActionsScriptableObjects", path);
            var action = (obj as QuestObject);
            // Fails both for a missing asset and for one that is not a QuestObject, since the
            // as-cast then yields null.
            if (!action)
            {
                Debug.LogErrorFormat("Asset not found {0}", path);
                return false;
            }

            try
            {
                // With clear false, the loaded stages are appended behind whatever is already
                // queued.
                if (clear)
                {
                    StageQueue.Clear();
                }

                action.GetActionStages(ref StageQueue);

                // Re-tags every queued stage, including ones kept because clear was false, with
                // this quest and this manager.
                for (int i = 0; i < StageQueue.Count; i++)
                {
                    StageQueue[i].ParentQuest = parent;
                    StageQueue[i].ActionOwner = this;
                }

                return true;
            }
            catch(Exception e)
            {
                // Only the message is logged; if clear was true, the previous queue has already
                // been emptied.
                Debug.LogError(e.Message);
            }
            
            return false;
        }

        /// <summary>
        /// Same flow as the overload above, but path names the bundle and scriptableObectName the
        /// asset, and the error log reports the asset name.
        /// </summary>
        public bool ReadFromScriptableObject(string path, string scriptableObectName, Quest parent, bool clear = true)
        {
            if (path == string.Empty)
            {
                return false;
            }

            var obj = MonoSingleton<AssetBundlesLoader>.Instance.GetActionAsset(path, scriptableObectName);
            var action = (obj as QuestObject);
            if (!action)
            {
                Debug.LogErrorFormat("Asset not found {0}", scriptableObectName);
                return false;
            }

            try
            {
                if (clear)
                {
                    StageQueue.Clear();
                }

                action.GetActionStages(ref StageQueue);

                for (int i = 0; i < StageQueue.Count; i++)
                {
                    StageQueue[i].ParentQuest = parent;
                    StageQueue[i].ActionOwner = this;
                }

                return true;
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }

            return false;
        }

        /// <summary>
        /// Takes an already loaded asset, so there is no lookup and no null check before the read.
        /// </summary>
        public bool ReadFromScriptableObject (QuestObject asset, Quest parent, bool clear = true)
        {
            try
            {
                if (clear)
                {
                    StageQueue.Clear();
                }

                asset.GetActionStages(ref StageQueue);
                
                for (int i = 0; i < StageQueue.Count; i++)
                {
                    StageQueue[i].ParentQuest = parent;
                    StageQueue[i].ActionOwner = this;
                }

                return true;
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }

            return false;
        }

        

        public bool PlayQuestObject(QuestObject asset, Quest parent, bool clear = true)
        {
            // Returns whether the read worked and ignores Start's result, so an asset that yields
            // no stages still returns true but leaves IsRunning false.
            bool readingFromXML = ReadFromScriptableObject(asset, parent, clear);
            if(readingFromXML)
            {
                Start();
            }
            return readingFromXML;
        }

        public bool Start()
        {
            // Also called by Update and NextStage after a removal, which starts whatever stage
            // moved to index 0. On an empty queue it returns false and leaves IsRunning as it was;
            // the next Update then calls Stop.
            if(StageQueue.Count > 0)
            {
                StageQueue[0].Start();
                IsRunning = true;

                return true;
            }

            return false;
        }

        public bool Stop()
        {
            StageQueue.Clear();
            IsRunning = false;

            EventHelper.SafeCall(OnQueueFinished);
            EventHelper.SafeCall(OnFinishCallback);
            OnFinishCallback = null;

            if (StorageController.HasInstance)
            {
                StorageController.Instance.SaveAll(false);
            }

            return true;
        }

        public void NextStage()
        {
            // Force-finishes the head stage's actions and removes it; the next stage, if any,
            // starts at once instead of waiting for Update.
            if(StageQueue.Count > 0)
            {
                StageQueue[0].ForceFinish();
                StageQueue.RemoveAt(0);
            }

            if(StageQueue.Count == 0)
            {
                Stop();
            }
            else
            {
                Start();
            }
        }

        public void FinishActionYetNotFoundType(Type actionType)
        {
            if(StageQueue.Count == 0)
            {
                return;
            }

            if (StageQueue[0].ActionQueue.Count == 0)
            {
                return;
            }

            List<ActionNode> Actions = StageQueue[0].ActionQueue;

            // Force-finishes the head stage's actions in order until it reaches the first one
            // whose exact runtime type equals actionType. That action and everything after it are
            // left alone, and subclasses do not count as a match. If nothing matches, every action
            // in the stage is force-finished.
            for (int i = 0; i < Actions.Count; i++)
            {
                if(Actions[i].GetType() != actionType)
                {
                    Actions[i].ForceFinish();
                }
                else
                {
                    return;
                }
            }
        }

        public void SkipDialogActions()
        {
            // Finishes the actions queued before the next HideTextNode in the head stage.
            FinishActionYetNotFoundType(typeof(HideTextNode));
        }

        public void Pause (bool value)
        {
            // While paused, Update returns early, so no stage or action advances.
            _isPaused = value;
        }

        public void Update()
        {
            if(!IsRunning)
            {
                return;
            }

            if (_isPaused)
            {
                return;
            }

            // Reached on the tick after the last stage was removed and Start found nothing to
            // launch; this is where the finish events fire.
            if(StageQueue.Count == 0)
            {
                Stop();
                return;
            }

            bool hasFinished = false;

            // At most one finished stage is removed per tick, and the loop breaks right after
            // RemoveAt so the shifted indices are never read.
            for(int i = 0; i < StageQueue.Count; i++)
            {
                if(StageQueue[i].IsRunning)
                {
                    StageQueue[i].Update();
                }

                if(StageQueue[i].IsFinished)
                {
                    StageQueue.RemoveAt(i);
                    hasFinished = true;
                    break;
                }
            }
            // Starts index 0, which is the next stage in line when the head was removed; if a
            // later stage was removed, the current head is started again.
            if(hasFinished)
            {
                Start();
            }
        }

        /// <summary>
        /// Leaves characterName unchanged and reports false.
        /// </summary>
        public bool TryRenameCharacterName(ref string characterName)
        {
            return false;
        }
    }

    [XmlRoot("idle")]
    [CreateAssetMenu(menuName = "IdleObject")]
    public class IdleObject : ScriptableObject, IStagesContainer
    {
        /// <summary>
        /// The new XmlIgnore wrappers hide ScriptableObject's name and hideFlags from XmlSerializer
        /// while still passing through to the base properties.
        /// </summary>
        [XmlIgnore]
        public new string name { get { return base.name; } set { base.name = value; } }
        [XmlIgnore]
        public new HideFlags hideFlags { get { return base.hideFlags; } set { base.hideFlags = value; } }

        [XmlAttribute("name")]
        public string cutSceneName = "idle1";
        /// <summary>
        /// XmlElement on the list stores each node as a repeated element directly under the root,
        /// with no wrapping list element.
        /// </summary>
        [XmlElement("")]
        public List<ActionIdleNode> stage = new List<ActionIdleNode>();

        public void GetActionStages(ref List<ActionStage> stages)
        {
            // Appends one new stage per idle node without clearing the passed list; each stage
            // gets its actions, weight and name from the node.
            for (int i = 0; i < stage.Count; i++)
            {
                ActionStage outStage = new ActionStage();
                stage[i].SetActions(outStage);
                outStage.Weight = stage[i].weight;
                outStage.Name = stage[i].stageName;

                stages.Add(outStage);
            }
        }

        public ActionStage GetStageByName(string stageName)
        {
            // Takes the first node whose stageName matches and builds a fresh stage from it on
            // every call.
            ActionIdleNode stageData = stage.Find(s => s.stageName == stageName);
            ActionStage outStage = new ActionStage();

            stageData.SetActions(outStage);
            outStage.Weight = stageData.weight;
            outStage.Name = stageData.stageName;

            return outStage;
        }
    }
}

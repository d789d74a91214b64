/*
 * Level logic whose goal is collecting items. Initialize builds collecting tasks from the level's
 * field data and registers the main ones on the HUD collect panel. Collect requests go to the
 * first unfinished task with a matching target, either at once or, for matches, buffered per task
 * until a whole match has arrived. Main tasks report progress and completion through events, and
 * on completion the level finishes once every required task and the mini logics are done. Awake
 * must create TaskList before Initialize, and the per-task buffers are keyed by list index at the
 * end of Initialize.
 */
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

namespace Match3Engine
{
    public class CollectLevelLogic : LevelLogic
    {
        public List<CollectingTask> TaskList { get; private set; }

        private Dictionary<int, List<CollectItemData>> taskDict = new Dictionary<int, List<CollectItemData>>();

        public override bool IsPlaying { get { return true; } }

        /// <summary>
        /// A task whose IsNeedToComplete is false never blocks completion; once every required task
        /// is done, the answer comes from the mini logics.
        /// </summary>
        public override bool IsComplete
        {
            get
            {
                for(int i = 0; i < TaskList.Count; i++)
                {
                    if(!TaskList[i].IsNeedToComplete)
                        continue;

                    if(!TaskList[i].CompleteProcces)
                        return false;
                }
                return IsAllMiniLogicsComplete();
            }
        }

        void Awake()
        {
            TaskList = new List<CollectingTask>();
        }

        /// <summary>
        /// Walks backwards so RemoveAt never shifts a task that has not yet been disposed.
        /// </summary>
        void OnDestroy()
        {
            for(int i = TaskList.Count - 1; i >= 0; i--)
            {
                TaskList[i].Dispose();
                TaskList.RemoveAt(i);
            }
        }

        public override void Initialize(Match3Level.FieldData fd)
        {
            base.Initialize(fd);

            // A jam task is added when any of max, chance or total is non-zero. jamId 7 maps to
            // target 8 and 1003 maps to itself, other ids add nothing, and the task needs total
            // items.
            if(fd.jam != null)
            {
                if(fd.jam.max != 0 || fd.jam.chance != 0 || fd.jam.total != 0)
                {
                    if(fd.jam.jamId == 7)
                    {
                        AddTask(new PanelCollectingTask(8, fd.jam.total));
                    }
                    else if(fd.jam.jamId == 1003)
                    {
                        AddTask(new PanelCollectingTask(1003, fd.jam.total));
                    }
                }
            }

            // Goals are added in the order 3, 2, 1, and only when their count is positive; since
            // lookups take the first match, goal3 wins when two goals share a colour.
            if(fd.goal3 != null && fd.goal3.count > 0)
            {
                AddTask(new PanelCollectingTask(fd.goal3.colorId, fd.goal3.count));
            }
            if(fd.goal2 != null && fd.goal2.count > 0)
            {
                AddTask(new PanelCollectingTask(fd.goal2.colorId, fd.goal2.count));
            }
            if(fd.goal1 != null && fd.goal1.count > 0)
            {
                AddTask(new PanelCollectingTask(fd.goal1.colorId, fd.goal1.count));
            }

            int mudGoalCount = 0;

            // Counts diamonds and coins across all cells. DOUBLE_DIAMONDS is tested first because
            // it also contains DIAMONDS; for example, a cell with DOUBLE_DIAMONDS and 3 coins adds
            // 5. The total becomes one task with target 12.
            foreach(Match3Level.LineData line in fd.lines)
            {
                foreach(Match3Level.CellData cell in line.cells)
                {
                    if(!string.IsNullOrEmpty(cell.oldMud) || cell.coins > 0)
                    {
                        if(cell.oldMud != null && cell.oldMud.IndexOf("DOUBLE_DIAMONDS") != -1)
                        {
                            mudGoalCount += 2;
                        }
                        else if(cell.oldMud != null && cell.oldMud.IndexOf("DIAMONDS") != -1)
                        {
                            mudGoalCount++;
                        }
                        if(cell.coins > 0)
                        {
                            mudGoalCount += cell.coins;
                        }
                    }
                }
            }

            if(mudGoalCount > 0)
            {
                AddTask(new PanelCollectingTask(12, mudGoalCount));
            }

            // Only main tasks get a HUD slot, showing their target and required count.
            for(int i = 0; i < TaskList.Count; i++)
            {
                if(TaskList[i].Main)
                    MonoSingleton<HUDController>.Instance.AddSlotToCollectPanel(TaskList[i].TargetId, TaskList[i].Need);
            }


            // Runs last so that each task index in the list gets a buffer; tasks added later
            // through AddTask have none and are refused by the match Collect.
            FillTaskDictionary();
        }

        /// <summary>
        /// Only main tasks are subscribed to progress and completion events; RemoveTask and
        /// OnTaskComplete undo exactly this subscription.
        /// </summary>
        public void AddTask(CollectingTask task)
        {
            if(task.Main)
            {
                task.OnUpdate += OnTaskUpdate;
                task.OnComplete += OnTaskComplete;
            }
            TaskList.Add(task);
        }

        public void RemoveTask(CollectingTask task)
        {
            if(task.Main)
            {
                task.OnUpdate -= OnTaskUpdate;
                task.OnComplete -= OnTaskComplete;
            }
            TaskList.Remove(task);
        }

        /// <summary>
        /// Returns the first task with the target, or null.
        /// </summary>
        public CollectingTask GetTask(int target)
        {
            CollectingTask task = null;
            for(int i = 0; task == null && i < TaskList.Count; i++)
            {
                if(TaskList[i].TargetId == target)
                    task = TaskList[i];
            }
            return task;
        }

        public List<CollectingTask> GetMainTaskList()
        {
            List<CollectingTask> ret = new List<CollectingTask>();
            for(int i = 0; i < TaskList.Count; i++)
            {
                if(TaskList[i].Main)
                    ret.Add(TaskList[i]);
            }
            return ret;
        }

        /// <summary>
        /// Any unfinished task with the target counts, whether main or not.
        /// </summary>
        public override bool IsItemToCollect(int itemId)
        {
            for(int i = 0; i < TaskList.Count; i++)
            {
                if(TaskList[i].TargetId == itemId && !TaskList[i].Complete)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Starts the collect animation of the first unfinished matching task and returns true;
        /// with no such task the item is not taken.
        /// </summary>
        public override bool Collect(CollectItemData data)
        {
            for(int i = 0; i < TaskList.Count; i++)
            {
                if(TaskList[i].TargetId == data.id && !TaskList[i].Complete)
                {
                    StartCoroutine(TaskList[i].CollectAction(data));
                    return true;
                }
            }
            return false;
        }

        private void FillTaskDictionary()
        {
            for(int i = 0; i < TaskList.Count; i++)
            {
                taskDict.Add(i, new List<CollectItemData>());
            }
        }

        /// <summary>
        /// Match collections need a lastMatchNum of at least 2. Items are buffered per task until
        /// the buffer size equals lastMatchNum, then sent to CollectAction together, and
        /// lastMatchNum is reset to 0 so later calls are refused until it is set again. With
        /// lastMatchNum 3, the first two calls only buffer and both return true; the third starts
        /// the collection.
        /// </summary>
        public override bool Collect(CollectItemData data, bool isMatch)
        {
            if(!isMatch || MonoSingleton<SessionAssistant>.Instance.lastMatchNum < 2)
                return false;

            for(int i = 0; i < TaskList.Count; i++)
            {
                if(TaskList[i].TargetId == data.id && !TaskList[i].Complete)
                {
                    if(!taskDict.ContainsKey(i))
                        return false;

                    taskDict[i].Add(data);

                    if(taskDict[i].Count == MonoSingleton<SessionAssistant>.Instance.lastMatchNum)
                    {
                        // The task is rechecked against the first buffered id before the batch
                        // starts; the buffer is cleared either way.
                        if(TaskList[i].TargetId == taskDict[i][0].id && !TaskList[i].Complete)
                            StartCoroutine(TaskList[i].CollectAction(taskDict[i].ToArray()));
                        taskDict[i].Clear();

                        MonoSingleton<SessionAssistant>.Instance.lastMatchNum = 0;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when any main task targets the id; an empty list gives false.
        /// </summary>
        public override bool CollectionItem(int id)
        {
            bool has = false;
            for(int i = 0; i < TaskList.Count; i++)
                has = has || (TaskList[i].Main && TaskList[i].TargetId == id);
            return has;
        }

        /// <summary>
        /// Every task must allow the replacement: a single refusal returns false, and an empty list
        /// allows it.
        /// </summary>
        public override bool CanReplaceItem(int id)
        {
            bool has = true;
            for(int i = 0; i < TaskList.Count; i++)
            {
                if(!TaskList[i].CanReplace(id))
                    return false;
            }
            return has;
        }

        /// <summary>
        /// Pushes every task's progress to the HUD, not only that of the main tasks.
        /// </summary>
        public void UpdateCollectingDataInHUD()
        {
            for(int i = 0; i < TaskList.Count; i++)
            {
                MonoSingleton<HUDController>.Instance.SetCollectPanelSlotData(TaskList[i].TargetId, TaskList[i].Collected, TaskList[i].Need);
            }
        }

        /// <summary>
        /// Pauses the session, waits for the field to hide, then opens the out-of-moves window with
        /// the main tasks and the fail count; NoTimeRoutine does the same with the time-up window.
        /// </summary>
        protected override IEnumerator NoMovesRoutine()
        {
            MonoSingleton<SessionAssistant>.Instance.PauseSession();

            yield return StartCoroutine(MonoSingleton<FieldCamera>.Instance.HideFieldRoutine());

            UIOutOfMovesWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIOutOfMovesWindow>("OutOfMoves");
            window.SetData(GetMainTaskList(), _failsCount);
            window.OpenWindow();
        }

        protected override IEnumerator NoTimeRoutine()
        {
            MonoSingleton<SessionAssistant>.Instance.PauseSession();

            yield return StartCoroutine(MonoSingleton<FieldCamera>.Instance.HideFieldRoutine());

            UITimeUpWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UITimeUpWindow>("TimeUp");
            window.SetData(GetMainTaskList(), _failsCount);
            window.OpenWindow();
        }

        void OnTaskUpdate(CollectingTask task)
        {
            MonoSingleton<HUDController>.Instance.SetCollectPanelSlotData(task.TargetId, task.Collected, task.Need);
        }

        /// <summary>
        /// Unsubscribes first, so a completed task sends no further HUD updates, then finishes the
        /// level only once, guarded by IsFinished.
        /// </summary>
        void OnTaskComplete(CollectingTask task)
        {
            if(task.Main)
            {
                task.OnUpdate -= OnTaskUpdate;
                task.OnComplete -= OnTaskComplete;
            }
            if(IsComplete && !IsFinished)
            {
                OnLevelCompleted();
                StartCoroutine(FinishLevelRoutine());
            }
        }
    }
}

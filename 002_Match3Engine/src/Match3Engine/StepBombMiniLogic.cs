/*
 * Runs step bombs for a level. After each move-count change, it arms every cached StepBombChip,
 * waits for the session and tries to explode each one. If any bomb explodes, it saves the current
 * moves and sets moves to 0. When extra moves are bought while moves are at 0, the saved moves are
 * added back and the bombs are refreshed. Separately, each generated chip updates the per-color
 * generated counts, and ChipSet gains or loses the matching bomb type according to a total limit
 * and an on-field limit from the level data.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace Match3Engine
{
    public class StepBombMiniLogic : LevelMiniLogic
    {
        private int bornChance;
        private List<Match3Level.StepBombsData.StepBombData> itemBornData;
        /// <summary>
        /// Keyed by colorId from the level's step bomb data. It counts the StepBomb chips generated
        /// so far for that color.
        /// </summary>
        private Dictionary<int, int> totalCount;
        /// <summary>
        /// The moves left when a bomb went off. ApplySavedMoves adds them back after extra moves
        /// are bought.
        /// </summary>
        private int lastMovesValue;
        
        List<UnityEngine.MonoBehaviour> StepBombs = new List<UnityEngine.MonoBehaviour>();

        private const int DEFAULT_BORN_VALUE = 0;

        public override bool IsComplete{ get{ return true; } }

        public override void Initialize(Match3Level.FieldData fd)
        {
            base.Initialize(fd);

            bornChance = fd.stepBomb.dropChance;
            itemBornData = fd.stepBomb.items;

            totalCount = new Dictionary<int, int>();

            for (int i = 0; i < itemBornData.Count; i++)
            {
                // Dictionary.Add throws on a duplicate key, so each colorId may appear only once
                // in the level data.
                totalCount.Add(itemBornData[i].colorId, 0);
            }

            SubscribeToGenerators();

            MonoSingleton<SessionAssistant>.Instance.OnMovesCountWasChanged += this.DoBombStep;
            
            // ApplySavedMoves is subscribed to OnBuyExtraMoves here; ResetAll and OnDestroy remove it.
            MonoSingleton<SessionAssistant>.Instance.logic.OnBuyExtraMoves += ApplySavedMoves;
            
            StepBombs = FieldAssistant.main.GetCachedItems(typeof(StepBombChip));
        }

        void DoBombStep(int prevMoves, int newMoves)
        {
            // The list is reread from the cache on every change, so bombs spawned during play are
            // included.
            StepBombs = FieldAssistant.main.GetCachedItems(typeof(StepBombChip));
            
            if(StepBombs is null || ( StepBombs !=null && StepBombs.Count <1) ) return;
                     
            StartCoroutine(DoBombStemRoutine());
        }

        IEnumerator DoBombStemRoutine()
        {
            // The routine works on this snapshot after the wait, while the guard below rechecks
            // the shared field.
            List<StepBombChip> stepBombs = StepBombs.Cast<StepBombChip>().ToList();
            
            bool stepBombResult = false;

            stepBombs.ForEach(x => { x.EnableForExplosion(); });
            
            yield return Utils.WaitFor(MonoSingleton<SessionAssistant>.Instance.CanIWait, 0.2f);
            
            if(StepBombs is null || ( StepBombs !=null && StepBombs.Count <1) ) yield break;

            for (int i = 0; i < stepBombs.Count; i++)
            {
                // Every bomb gets its TryExplode call, even after one has already succeeded.
                if (stepBombs[i].TryExplode()) stepBombResult = true;
            }

            if (stepBombResult)
            {
				lastMovesValue = MonoSingleton<SessionAssistant>.Instance.logic.MovesCount;
				MonoSingleton<SessionAssistant>.Instance.logic.MovesCount = 0;
            }
        }
        
        void ApplySavedMoves(int prevMoves, int newMovess)
        {
	        // This runs only on a change from zero moves up to some. For example, with 3 moves
	        // saved and 5 bought, MovesCount rises by 3 on top of its current value, and the saved
	        // value resets to 0.
	        if (prevMoves == 0 && newMovess > 0)
	        {
		        MonoSingleton<SessionAssistant>.Instance.logic.MovesCount += lastMovesValue;
		        lastMovesValue = 0;
		        
		        if(StepBombs is null || StepBombs.Count < 1) return;

		        List<StepBombChip> stepBombs = StepBombs.Cast<StepBombChip>().ToList();

		        for (int i = 0; i < stepBombs.Count; i++)
		        {
			        stepBombs[i].Refresh();
		        }
	        }
        }

        bool CanGenerateItem(int id)
        {
	        // With no bombs on the field, the on-field limit cannot be reached, so generation is
	        // allowed.
	        if(StepBombs is null || ( StepBombs !=null && StepBombs.Count <1) ) return true;

			List<StepBombChip> stepBombs = StepBombs.Cast<StepBombChip>().ToList();

            int maxAmount = itemBornData.Find(x => x.colorId == id).maxAmound;

            int foundIdCount = stepBombs.FindAll(x => x.id == id).Count;

            // The on-field cap is compared against live bombs of this color. For example, a cap of
            // 2 with 1 bomb on the field allows another.
            if (foundIdCount < maxAmount) return true;

            return false;
        }

        bool BornLimitRiched(int id)
        {
            // The total cap is compared against the number generated so far. Ids come only from
            // itemBornData, whose colorIds are the dictionary keys.
            if (totalCount[id] < itemBornData.Find(x => x.colorId == id).totalAmound) return false;

            return true;
        }

        public override void ResetAll()
        {
            base.ResetAll();
            totalCount.Clear();
            UnsubscribeFormGenerators();

            if (MonoSingleton<SessionAssistant>.HasInstance) MonoSingleton<SessionAssistant>.Instance.OnMovesCountWasChanged -= DoBombStep;
            if (MonoSingleton<SessionAssistant>.HasInstance) MonoSingleton<SessionAssistant>.Instance.logic.OnBuyExtraMoves -= ApplySavedMoves;
        }

        void SubscribeToGenerators()
        {
            foreach (var sg in FieldAssistant.main.allSlotGenerators)
            {
                sg.OnChipGenerated += ChipGenerationHandler;
            }
        }

        void UnsubscribeFormGenerators()
        {
            foreach (var sg in FieldAssistant.main.allSlotGenerators)
            {
                sg.OnChipGenerated -= ChipGenerationHandler;
            }
        }

        void OnDestroy()
        {
            foreach (var sg in FieldAssistant.main.allSlotGenerators)
            {
                sg.OnChipGenerated -= ChipGenerationHandler;
            }

            if (MonoSingleton<SessionAssistant>.HasInstance) MonoSingleton<SessionAssistant>.Instance.OnMovesCountWasChanged -= DoBombStep;

            if (MonoSingleton<SessionAssistant>.HasInstance) MonoSingleton<SessionAssistant>.Instance.logic.OnBuyExtraMoves -= ApplySavedMoves;
        }

        void ChipGenerationHandler(Chip generatedChip, SlotGenerator sg)
        {
            // Only chips of type "StepBomb" count toward the totals. Their id must be one of the
            // colorIds in the level data.
            if (string.Equals(generatedChip.chipType, "StepBomb")) totalCount[generatedChip.id]++;
            int generationId = -1;
            int type = 1;

            for (int i = 0; i < itemBornData.Count; i++)
            {
                generationId = itemBornData[i].colorId;
                // The color id is converted to its shared chip type before ChipSet is consulted.
                type = (int)Constants.GetSharedTypeFromSimple(generationId, 100);

                // While both limits allow it, the type is added with the level's drop chance if it
                // is missing. Reaching the on-field cap removes the type. Reaching only the total
                // cap leaves ChipSet as it is.
                if (!BornLimitRiched(generationId) && CanGenerateItem(generationId))
                {
                    if (!ChipSet.HasChip(type))
                    {
                        ChipSet.AddExtraChip(type, bornChance);
                    }
                }
                else if (!CanGenerateItem(generationId) && ChipSet.HasChip(type))
                {
                    ChipSet.RemoveChip(type);
                }

            }
        }

        System.Collections.Generic.List<T> ShuffleList<T>(System.Collections.Generic.List<T> list)
        {
            // An in-place Fisher–Yates shuffle that swaps each position from the end with a random
            // index at or below it. It returns the same list instance.
            var count = list.Count;
            while (count > 1)
            {
                count--;
                var another = UnityEngine.Random.Range(0, count + 1);
                var obj = list[another];
                list[another] = list[count];
                list[count] = obj;
            }

            return list;
        }

    }
}

/*
 * Runs one match-3 play session on top of the field and level logic. StartSession builds a new
 * CollectLevelLogic, registers task, explode and match handlers with EventManager, applies the
 * selected boosters, and starts three coroutines that auto-match, shuffle and show hints. Those
 * routines share the counters animate, matching, gravity and processing, and the CanI* predicates
 * read them together with isPlaying to decide which phase may run. MatchSolution turns a Solution
 * into chip collapses or powerup creation and bumps EventCount, which the shuffle and hint
 * routines watch so they act once per board change. FindMoves scores each adjacent swap by
 * swapping the chips in place, analysing, and swapping back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using Match3Engine.ObjectPool;
using Match3Engine.FUE;
using Match3Engine.Core.EventSystem;

namespace Match3Engine
{
	
	/// <summary>
	/// Scene-level session coordinator, reached through the MonoSingleton Instance; most members
	/// depend on FieldAssistant.main, HUDController.Instance and GameController.Instance being
	/// present.
	/// </summary>
	public class SessionAssistant : MonoSingleton<SessionAssistant>
	{

		#region Fields
		/// <summary>
		/// Pool behind the read-only Pool property; StartSession calls InitPoolManager on it before
		/// creating the level logic.
		/// </summary>
		public PoolManager pool;
		
		/// <summary>
		/// Raised with no arguments on every EventCount write, even when the value is unchanged.
		/// </summary>
		public event Action OnEventCountWasChanged;
		/// <summary>
		/// Receives (previous, new) from the MovesCount setter, only when the value actually
		/// changes.
		/// </summary>
		public event Action<int, int> OnMovesCountWasChanged;
		/// <summary>
		/// Receives (previous, new) from the TimeLeft setter, only when the value actually changes.
		/// </summary>
		public event Action<float, float> OnTimeLeftWasChanged;
		public event Action OnSessionStart;
		/// <summary>
		/// Plain delegate field rather than an event, so outside code can replace it as well as add
		/// to it; EndSession invokes it before input is locked and the field removed.
		/// </summary>
		public Action OnEndSession;
		
		/// <summary>
		/// Level logic component for the current session; StartSession replaces it and
		/// ResetMainProperties destroys it, so it can be null between sessions and most properties
		/// below guard against that.
		/// </summary>
		public LevelLogic logic;
		
		public FUEController fue;
		
		/// <summary>
		/// Gates ShowingHintRoutine: while false, that routine idles one frame at a time and shows
		/// no hints.
		/// </summary>
		[HideInInspector] public bool showHint = true;

		/// <summary>
		/// In-flight animation count; a nonzero value blocks matching, gravity, solution search,
		/// waiting and finishing through the CanI* predicates.
		/// </summary>
		public int animate;
		/// <summary>
		/// In-flight match count; ReplaceChipsToPowerups raises it for the whole replacement so
		/// gravity, animation and finishing hold off until the new powerups are placed.
		/// </summary>
		public int matching;
		/// <summary>
		/// Only CanIFinish reads this counter, so a nonzero value delays the shuffle routine and
		/// booster replacement without blocking matching or gravity.
		/// </summary>
		public int processing;

		[HideInInspector] public int changes;
		/// <summary>
		/// Set by MatchSolution to the number of chips in the last match whose LockSwap flag is
		/// false.
		/// </summary>
		[HideInInspector] public int lastMatchNum;
		
		/// <summary>
		/// Backing store for gravity; writing this field directly skips the non-negative clamp in
		/// the gravity setter.
		/// </summary>
		public int _gravity;

		/// <summary>
		/// When true, MatchSolution returns at once, before even incrementing EventCount.
		/// </summary>
		public bool disableMatchProcess;

		/// <summary>
		/// Counter behind GetMovementID; reset to 0 by ResetMainProperties. MatchSolution declares
		/// a local of the same name, so its comparisons do not touch this field.
		/// </summary>
		[HideInInspector] public int lastMovementId;
		
		/// <summary>
		/// Master switch checked by every CanI* predicate and by the coroutines; ShuffleRoutine
		/// clears it during a shuffle to freeze all other phases.
		/// </summary>
		public bool isPlaying;

		/// <summary>
		/// Task handlers registered with EventManager by SetTaskLogics; CanShowRestartLevelPopup
		/// and ReplaceChipsToPowerups iterate over them.
		/// </summary>
		public List<IMatch3TaskLogic> taskLogic = new List<IMatch3TaskLogic>();
		public List<IExplodeLogic> explodeLogic = new List<IExplodeLogic>();
		public List<IMatchLogic> matchLogic = new List<IMatchLogic>();
		
		/// <summary>
		/// Per-type slot lists created in Awake; use GetSelectedSlots so a missing key is created
		/// instead of throwing.
		/// </summary>
		public Dictionary<Type, List<Slot>> SelectedSlots;
		
		#endregion
		
		#region Properties
		
		public PoolManager Pool
		{
			get
			{
				return pool;
			}
		}

		/// <summary>
		/// Clamped counter of running gravity work; any negative assignment becomes 0, so an extra
		/// decrement cannot leave it below zero and block the predicates for good.
		/// </summary>
		[HideInInspector]
		public int gravity
		{
			get
			{
				return _gravity;
			}
			set
			{
				_gravity = Mathf.Max(0, value);
			}
		}

		/// <summary>
		/// Lazily adds an empty list for a type the first time it is asked for and returns that
		/// same list object afterwards, so callers share and mutate one list per type. Requires
		/// Awake to have created SelectedSlots.
		/// </summary>
		public List<Slot> GetSelectedSlots(Type t)
		{
			if (!SelectedSlots.ContainsKey(t))
			{
				SelectedSlots.Add(t, new List<Slot>());
			}
			return SelectedSlots[t];
		}
		
		/// <summary>
		/// Reads 0 when there is no level logic. The setter dereferences logic without a check, so
		/// it needs an active session; setting 10 when the logic holds 9 writes 10 and raises
		/// OnMovesCountWasChanged(9, 10), while setting 9 again raises nothing.
		/// </summary>
		public int MovesCount
		{
			get
			{
				if (logic == null)
					return 0;
				return logic.MovesCount;
			}
			set
			{
				if (logic.MovesCount != value)
				{
					int prev = logic.MovesCount;
					logic.MovesCount = value;
					
					EventHelper.SafeCall(OnMovesCountWasChanged, prev, value);
				}
			}
		}

		/// <summary>
		/// Board-change counter: MatchSolution and each shuffle pass increment it, and the shuffle
		/// and hint routines compare against it to act once per change. Reads 0 without logic; the
		/// setter needs logic to be set.
		/// </summary>
		public int EventCount
		{
			get
			{
				if (logic != null) 
				{
					return logic.EventCount;
				}
				return 0;
			}
			set
			{
				logic.EventCount = value;
				EventHelper.SafeCall(OnEventCountWasChanged);
			}
		}
		
		/// <summary>
		/// Same pattern as MovesCount for the float time value: 0 without logic, and the change
		/// event fires only on an actual difference.
		/// </summary>
		public float TimeLeft
		{
			get
			{
				if (logic == null)
					return 0f;
				return logic.TimeLeft;
			}
			set
			{
				if (logic.TimeLeft != value)
				{
					float prev = logic.TimeLeft;
					logic.TimeLeft = value;

					EventHelper.SafeCall(OnTimeLeftWasChanged, prev, value);
				}
			}
		}

		public bool IsPlaying
		{
			get
			{
				return isPlaying;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// True only when the player has at least one life and no task handler sets
		/// CanShowRestartLevelPopup to false; with an empty taskLogic list the life check alone
		/// decides.
		/// </summary>
		public bool CanShowRestartLevelPopup()
		{
			bool isEnoughtLifes = GameController.Instance.GetLivesAmount() >= 1;

			if(!isEnoughtLifes)
			{
				return false;
			}

			bool res = taskLogic.Find(x => !x.CanShowRestartLevelPopup) == null;
			return res;
		}
		
		/// <summary>
		/// Clears every phase counter and the movement id, resets the level logic, unregisters all
		/// three handler lists, and destroys the logic component. It ends with isPlaying set to
		/// true, so callers that need the session stopped must clear it afterwards.
		/// </summary>
		public void ResetMainProperties()
		{
			animate = 0;
			gravity = 0;
			matching = 0;
			processing = 0;
			changes = 0;
			lastMovementId = 0;
			if (logic)
			{
				logic.ResetAll();
			}
			EventManager.RemoveHandlers(taskLogic);
			EventManager.RemoveHandlers(explodeLogic);
			EventManager.RemoveHandlers(matchLogic);
			Destroy(logic);
			isPlaying = true;
		}

		/// <summary>
		/// Booster flags set by SetBoostersCoroutine and read and cleared by ReplaceChipsToPowerups
		/// once the chips have been replaced.
		/// </summary>
		private bool TwoBombsSelected;
		private bool RainbowSelected;
		private bool RainbowAndPowerupSelected;

		#region Unity Events
		void Awake()
		{
			// Must exist before GetSelectedSlots or OnDestroy touch it.
			SelectedSlots = new Dictionary<System.Type, List<Slot>>();
		}

		void Start()
		{
			AudioAssistant.main.PlayMusic("Menu");
			// Subscribes to SceneLoader so menu music stops as soon as a scene change begins.
			SceneLoader.Instance.OnSceneChanged += Instance_OnSceneChanged;
			SceneLoader.Instance.OnSceneStartChanged += Instance_OnSceneStartChanged;	
		}

		private void Instance_OnSceneChanged (string arg1, string arg2)
		{
			
		}

		private void Instance_OnSceneStartChanged (string arg1, string arg2)
		{
			AudioAssistant.main.StopMusic();
		}

		/// <summary>
		/// Runs ResetMainProperties so handlers are unregistered and the logic destroyed, clears
		/// the level override so the next session uses CurrentLevel, then lets the base singleton
		/// clean up.
		/// </summary>
		protected override void OnDestroy ()
		{
			ResetMainProperties();
			LevelLoadController.CurrentOverrideLevel = 0;
			if(SelectedSlots != null)
			{
				SelectedSlots.Clear();
			}
			base.OnDestroy ();
		}

		#endregion	

		/// <summary>
		/// Forwards to the level logic; does nothing outside a session.
		/// </summary>
		public void AddExtraMoves(int value)
		{
			if (logic != null)
			{
				logic.AddExtraMoves(value);
			}
		}
		
		/// <summary>
		/// Applies boosters immediately: places two swap rockets, a rainbow, or a rainbow plus a
		/// radius-3 powerup right away. It also subscribes first-move handlers that consume the
		/// booster and report it only when UseBooster succeeds.
		/// </summary>
		private void SetBoosters(LevelLogic logic)
		{
			if (GameController.HasInstance)
			{
				if (GameController.Instance.IsBoosterLocked(BoosterType.Hammer))
				{
					HUDController.Instance.HideBoosterButton();
				}
				// Requires both a stock above zero and the booster being selected; a selected
				// booster with no stock is ignored.
				if (GameController.Instance.GetBoosterCount(BoosterType.TwoBombs) > 0 && GameController.Instance.IsBoosterSelected(BoosterType.TwoBombs))
				{
					for (int i = 0; i < 2; i++)
					{
						FieldAssistant.main.ReplaceRandomChipToSwapRocket();	
					}
					
					// Deferred until the first move, so a booster is charged only once the player
					// actually starts the level.
					logic.OnFirstMoveMaked += () =>
					{
						Achievements.Instance.TrackUseBooster(BoosterType.TwoBombs);
												
						if (GameController.Instance.UseBooster(BoosterType.TwoBombs))
						{
							GameController.Instance.DeselectBooster(BoosterType.TwoBombs);							
							logic.AnalyticsCollector.OnUseBooster(BoosterType.TwoBombs, 3);
						}
					};
				}
				if (GameController.Instance.GetBoosterCount(BoosterType.Lightning) > 0 && GameController.Instance.IsBoosterSelected(BoosterType.Lightning))
				{
					FieldAssistant.main.ReplaceRandomChipToRainbow();
						
					logic.OnFirstMoveMaked += () =>
					{
						Achievements.Instance.TrackUseBooster(BoosterType.Lightning);
						
						if (GameController.Instance.UseBooster(BoosterType.Lightning))
						{
							GameController.Instance.DeselectBooster(BoosterType.Lightning);							
							logic.AnalyticsCollector.OnUseBooster(BoosterType.Lightning, 3);
						}
					};
				}
				if (GameController.Instance.GetBoosterCount(BoosterType.DynamiteAndLightning) > 0 && GameController.Instance.IsBoosterSelected(BoosterType.DynamiteAndLightning))
				{
					FieldAssistant.main.ReplaceRandomChipToRainbow();
					FieldAssistant.main.ReplaceRandomChipToPowerup(3, true);

					logic.OnFirstMoveMaked += () =>
					{
						Achievements.Instance.TrackUseBooster(BoosterType.Dynamite);
						Achievements.Instance.TrackUseBooster(BoosterType.Lightning);
						
						if (GameController.Instance.UseBooster(BoosterType.DynamiteAndLightning))
						{
							GameController.Instance.DeselectBooster(BoosterType.DynamiteAndLightning);							
							logic.AnalyticsCollector.OnUseBooster(BoosterType.DynamiteAndLightning, 3);
						}
					};
				}
			}
		}

		/// <summary>
		/// Booster setup used by StartSession. It hides the hammer button when that booster is
		/// locked, records which boosters are active in the three flags, and shows each active one
		/// in the bought-booster panel. It subscribes the same first-move charging handlers as
		/// SetBoosters, then starts ReplaceChipsToPowerups to place the pieces later.
		/// </summary>
		private void SetBoostersCoroutine(LevelLogic logic)
		{
			if (GameController.HasInstance)
			{
				if (GameController.Instance.IsBoosterLocked(BoosterType.Hammer))
				{
					HUDController.Instance.HideBoosterButton();
				}

				// Cleared first so flags left by an earlier session cannot place boosters the
				// player did not select this time.
				TwoBombsSelected = false;
				RainbowSelected = false;
				RainbowAndPowerupSelected = false;

				if (GameController.Instance.GetBoosterCount(BoosterType.TwoBombs) > 0 && GameController.Instance.IsBoosterSelected(BoosterType.TwoBombs))
				{
					TwoBombsSelected = true;
					HUDController.Instance.BoughtBoosterPanel.Add(BoosterType.TwoBombs);
					
					logic.OnFirstMoveMaked += () =>
					{
						Achievements.Instance.TrackUseBooster(BoosterType.TwoBombs);
												
						if (GameController.Instance.UseBooster(BoosterType.TwoBombs))
						{
							GameController.Instance.DeselectBooster(BoosterType.TwoBombs);							
							logic.AnalyticsCollector.OnUseBooster(BoosterType.TwoBombs, 3);
						}
					};
				}
				if (GameController.Instance.GetBoosterCount(BoosterType.Lightning) > 0 && GameController.Instance.IsBoosterSelected(BoosterType.Lightning))
				{
					RainbowSelected = true;
					HUDController.Instance.BoughtBoosterPanel.Add(BoosterType.Lightning);
					
					logic.OnFirstMoveMaked += () =>
					{
						Achievements.Instance.TrackUseBooster(BoosterType.Lightning);
						
						if (GameController.Instance.UseBooster(BoosterType.Lightning))
						{
							GameController.Instance.DeselectBooster(BoosterType.Lightning);							
							logic.AnalyticsCollector.OnUseBooster(BoosterType.Lightning, 3);
						}
					};
				}
				if (GameController.Instance.GetBoosterCount(BoosterType.DynamiteAndLightning) > 0 && GameController.Instance.IsBoosterSelected(BoosterType.DynamiteAndLightning))
				{
					RainbowAndPowerupSelected = true;
					HUDController.Instance.BoughtBoosterPanel.Add(BoosterType.DynamiteAndLightning);

					logic.OnFirstMoveMaked += () =>
					{
						Achievements.Instance.TrackUseBooster(BoosterType.Dynamite);
						Achievements.Instance.TrackUseBooster(BoosterType.Lightning);
						
						if (GameController.Instance.UseBooster(BoosterType.DynamiteAndLightning))
						{
							GameController.Instance.DeselectBooster(BoosterType.DynamiteAndLightning);							
							logic.AnalyticsCollector.OnUseBooster(BoosterType.DynamiteAndLightning, 3);
						}
					};
				}

				// Chip replacement is postponed to a coroutine so it waits for the booster step,
				// the field camera, any tutorial and a settled board.
				StartCoroutine(ReplaceChipsToPowerups());
			}
		}

		/// <summary>
		/// Waits until the booster step has passed, the field is shown, no tutorial is running and
		/// CanIFinish holds. It then collects replaceable plain chips and turns them into the
		/// selected boosters. Finally it runs each task logic's SetExtraBoosters coroutine one
		/// after another.
		/// </summary>
		private IEnumerator ReplaceChipsToPowerups()
		{
			yield return WaitForStep();

			yield return new WaitUntil(() => FieldCamera.Instance.IsFieldShown);
		    yield return new WaitUntil(() => FUEController.fueInProgress == null);
			yield return new WaitUntil(CanIFinish);
			
			// Held for the whole routine and released at its end, so gravity, animation and
			// finishing cannot run while chips are being swapped for powerups.
			matching++;
			
			List<Slot> targetSlots = new List<Slot>();
			// Candidate cells: a replaceable Berry chip with no powerup or bonus that the level
			// logic allows to be replaced and does not treat as a collection item.
			Predicate<Slot> replaceCondition = s => 
				CanReplaceChip(s, true, false) && 
			    s.GetChip().powerup == Chip.PowerupType.None && 
			    s.GetChip().bonus == Chip.BonusType.None &&
			    logic.CanReplaceItem(s.GetChip().id) &&
			    !logic.CollectionItem(s.GetChip().id);
			
			FieldAssistant.main.GetSlots(replaceCondition, ref targetSlots);
			
			//two bombs
			if (TwoBombsSelected)
			{
				// Needs two candidates; each pick is removed from the list, so the two rockets
				// always land on different cells. With fewer candidates nothing is placed, but the
				// flag and panel entry are still cleared.
				if (2 <= targetSlots.Count)
				{
					for (int i = 0; i < 2; i++)
					{
						var targetIndex = UnityEngine.Random.Range(0, targetSlots.Count);
						var target = targetSlots[targetIndex];
					
						CreateEffect(target.transform.position);
					
						target.GetChip().HideChip();
						FieldAssistant.main.GetNewSwapRocket(target.x, target.y, target.transform.position, 0);
					
						targetSlots.RemoveAt(targetIndex);
					}
				}

				TwoBombsSelected = false;
				HUDController.Instance.BoughtBoosterPanel.Remove(BoosterType.TwoBombs);
			}
			
			//rainbow
			if (RainbowSelected)
			{
				if (1 <= targetSlots.Count)
				{
					// Lets FieldAssistant choose a rainbow cell among the candidates, requiring an
					// unlocked neighbour context and no LockRainbowReaction. If it finds none, a
					// uniformly random candidate is used instead.
					var target = FieldAssistant.main.GetRandomSlotToReplaceChip(true, x => x.GetChip() && 
						x.GetChip().powerup == Chip.PowerupType.None &&
				        logic.CanReplaceItem(x.GetChip().id), false, true, 
						x => !IsSlotLocked(x) && (x.GetChip() == null ||
						      !x.GetChip().LockRainbowReaction),
						targetSlots);
					if (target == null)
					{
						target = targetSlots[UnityEngine.Random.Range(0, targetSlots.Count)];
					}
					
					CreateEffect(target.transform.position);

					target.GetChip().HideChip();
					FieldAssistant.main.GetNewRainbow(target.x, target.y, target.transform.position);
	                
					targetSlots.Remove(target);
				}

				RainbowSelected = false;
				HUDController.Instance.BoughtBoosterPanel.Remove(BoosterType.Lightning);
			}
			
			//rainbow + powerup
			if (RainbowAndPowerupSelected)
			{
				// Two candidates are needed because the rainbow and the radius-3 bomb must go on
				// separate cells; the rainbow's cell is removed from the list before the bomb's
				// index is drawn.
				if (2 <= targetSlots.Count)
				{
					//rainbow
					Slot target = FieldAssistant.main.GetRandomSlotToReplaceChip(true, x => x.GetChip() && 
						x.GetChip().powerup == Chip.PowerupType.None &&
				        logic.CanReplaceItem(x.GetChip().id), false, true, 
						x => !IsSlotLocked(x) && (x.GetChip() == null ||
						      !x.GetChip().LockRainbowReaction),
						targetSlots);
					if (target == null)
					{
						target = targetSlots[UnityEngine.Random.Range(0, targetSlots.Count)];
					}
					
					CreateEffect(target.transform.position);
					
					target.GetChip().HideChip();
					FieldAssistant.main.GetNewRainbow(target.x, target.y, target.transform.position);
					
					targetSlots.Remove(target);
					
					//powerup (3)
					var targetIndex = UnityEngine.Random.Range(0, targetSlots.Count);
						target = targetSlots[targetIndex];
					
					CreateEffect(target.transform.position);
					
					target.GetChip().HideChip();
					FieldAssistant.main.GetNewBombByRadius(target.x, target.y, target.transform.position, 3);
					
					targetSlots.RemoveAt(targetIndex);
				}

				RainbowAndPowerupSelected = false;
				HUDController.Instance.BoughtBoosterPanel.Remove(BoosterType.DynamiteAndLightning);
			}

			List<IEnumerator> finishRoutines = new List<IEnumerator>();
			// Collects the routines first and then runs them one by one with yield return, so each
			// task's extra boosters finish before the next begins and before matching is released.
			EventManager.Notify<IMatch3TaskLogic>(x => finishRoutines.Add(x.SetExtraBoosters()));
			for (int i = 0; i < finishRoutines.Count; i++)
			{
				var finishRoutine = finishRoutines[i];
				yield return StartCoroutine(finishRoutine);
			}

			matching--;
		}
		
		/// <summary>
		/// Spawns the Bomb_Appear effect from ContentAssistant at the given world position and
		/// plays the CreateBomb sound; used for every booster placement.
		/// </summary>
		public void CreateEffect(Vector3 position)
		{
			var effect = ContentAssistant.main.GetItem("Bomb_Appear");
			AudioAssistant.Shot("CreateBomb");
			effect.transform.position = position;
		}
		
		/// <summary>
		/// Looks up the tutorial entry for the current level, type and key; when one exists and FUE
		/// is not disabled, it adds a FUEController and starts the tutor only if the entry yields a
		/// mechanic and a non-empty key.
		/// </summary>
		private void StartFUE()
		{
			FUESettings fueSettings = AssetBundlesLoader.Instance.GetFUESettings(null, "FUESettings");
			FUEItem tutorFUEItem = fueSettings.GetFUE(LevelLoadController.CurrentLevel, LevelLoadController.Match3Type, LevelLoadController.LevelKey);
			if (tutorFUEItem != null && !fueSettings.DisableFUE)
			{
				FUEController fueController = gameObject.AddComponent<FUEController>();

				FUEMechanic mechanic = tutorFUEItem.GetMechanic(LevelLoadController.Match3Type, LevelLoadController.LevelKey);
				var key = tutorFUEItem.key;
				if (mechanic && !string.IsNullOrEmpty(key))
	            {
					fueController.StartTutor(key, mechanic, tutorFUEItem.shouldRepeat);
	            }
			}
		}

		/// <summary>
		/// Captures the moves left and the level's boosterStep at entry, then waits until that many
		/// moves are used. Example: 20 moves and boosterStep 2 resume once MovesCount drops to 18
		/// or below.
		/// </summary>
		IEnumerator WaitForStep()
		{
			var startMovesCount = MovesCount;
			var currentBoosterStep = LevelLoadController.currLevelBalance.boosterStep;
			yield return new WaitUntil(() => currentBoosterStep <= (startMovesCount - MovesCount));
		}
		
		#region LevelLogics
		/// <summary>
		/// Rebuilds the task handler list from StandardTaskLogic plus the event controller's custom
		/// logics. It sorts the list with the elements' default comparison, so their types must
		/// define the order, and then registers the handlers.
		/// </summary>
		private void SetTaskLogics()
		{
			var customLogics = GameController.Instance.EventController.GetMatch3TaskLogics();
			taskLogic.Clear();
			taskLogic.Add(new StandardTaskLogic());
			taskLogic.AddRange(customLogics);

			taskLogic.Sort();
			EventManager.AddHandlers(taskLogic);
		}
		
		/// <summary>
		/// Takes the extra explode handlers from the current logic, so it must run after logic is
		/// created. The handlers are sorted and registered only when there is at least one.
		/// </summary>
		private void SetExplodeLogics()
		{
			var explodes = logic.GetAdditionaExplodeLogic();
			explodeLogic.Clear();
			explodeLogic.AddRange(explodes);
            
			if(explodeLogic.Count > 0)
			{
				explodeLogic.Sort();
				EventManager.AddHandlers(explodeLogic);
			}
		}

		/// <summary>
		/// Same as SetExplodeLogics for match handlers; these are the handlers MatchSolution
		/// notifies with each match's chips.
		/// </summary>
		private void SetMatchLogics()
		{
			var matches = logic.GetAdditionalMatchLogic();
			matchLogic.Clear();
			matchLogic.AddRange(matches);
			
			if(matchLogic.Count > 0)
			{
				matchLogic.Sort();
				EventManager.AddHandlers(matchLogic);
			}
		}
		#endregion
		#region Session methods

		/// <summary>
		/// Starts a session from scratch. It stops old coroutines and destroys any old logic before
		/// creating the new one, then fills the handler lists that depend on it and notifies
		/// StartLevel. After that it runs the tutorial and booster setup, updates the HUD, unlocks
		/// input, and starts the hint, shuffle and auto-match routines.
		/// </summary>
		public void StartSession()
		{
			StopAllCoroutines();
			
			AudioAssistant.main.PlayMusic("Field");
			isPlaying = true;
			
			// A nonzero override level takes precedence over CurrentLevel for the number shown in
			// the HUD.
			var levelNum = LevelLoadController.CurrentOverrideLevel != 0 ? LevelLoadController.CurrentOverrideLevel : LevelLoadController.CurrentLevel;
			HUDController.Instance.HideInventoryImmediately();
			HUDController.Instance.ResetToInitialState();

			if (logic)
			{
				logic.StopAllCoroutines();
				Destroy(logic);
			}
			this.Pool.InitPoolManager();
			
			// SetExplodeLogics and SetMatchLogics read from this new logic, so it must be created
			// and initialized before they run.
			logic = gameObject.AddComponent<CollectLevelLogic>();
			logic.Initialize(FieldAssistant.main.fieldData);

			#region Match 3 Tasks
			SetTaskLogics();
			SetExplodeLogics();
			SetMatchLogics();

            EventManager.Notify<IMatch3TaskLogic>(x => x.StartLevel());
			#endregion
            
	        StartFUE();

			SetBoostersCoroutine(logic);

			HUDController.Instance.SetLevelNum(levelNum);
			HUDController.Instance.SetMovesCount(MovesCount);
			ControlAssistant.UnlockInput();

			StartCoroutine(ShowingHintRoutine());
			StartCoroutine(ShuffleRoutine());
			StartCoroutine(FindingSolutionsRoutine());
	        if (ResourceManager.GetGeneralSettings().DebugMode)
	        {
		        Debug.Log("StartSession: New Session Started");
	        }
			
			HUDController.Instance.UnblurSlots();
            
            EventHelper.SafeCall(OnSessionStart);
        }
		
		/// <summary>
		/// Only clears isPlaying and locks input; coroutines keep running but idle, because every
		/// CanI* predicate and the routines check isPlaying.
		/// </summary>
		public void PauseSession()
		{
			isPlaying = false;
			ControlAssistant.LockInput();
		}

		/// <summary>
		/// Reverses PauseSession and calls the logic's SoftRestart, so it needs a live logic; it
		/// re-shows the field and HUD but does not restart the coroutines.
		/// </summary>
		public void ContinueSession()
		{
			isPlaying = true;
			logic.SoftRestart();
			
			StartCoroutine(FieldCamera.Instance.ShowFieldRoutine());
			ControlAssistant.UnlockInput();
			HUDController.Instance.HideInventory();
			HUDController.Instance.ShowHUD();
			HUDController.Instance.UnblurSlots();
		}

		/// <summary>
		/// Raises OnEndSession first, while the field still exists, then locks input, removes the
		/// field and stops every coroutine on this object.
		/// </summary>
		public void EndSession()
		{
			EventHelper.SafeCall(OnEndSession);
			isPlaying = false;
			ControlAssistant.LockInput();
			
			FieldAssistant.main.RemoveField();
			StopAllCoroutines();
		}
		#endregion

		#region Conditions
		/// <summary>
		/// Each CanI* predicate requires isPlaying plus its own set of zero counters. Animation
		/// waits for gravity and matching; matching waits for animation and gravity; searching
		/// waits only for animation; gravity waits for animation and matching.
		/// </summary>
		public bool CanIAnimate()
		{
			return isPlaying && gravity == 0 && matching == 0;
		}

		public bool CanIMatch()
		{
			return isPlaying && animate == 0 && gravity == 0;
		}

		public bool CanISeachSolutions()
		{
			return isPlaying && animate == 0;
		}

		public bool CanIGravity()
		{
			return isPlaying && animate == 0 && matching == 0;
		}

		/// <summary>
		/// Used by the hint routine: the board must be fully idle except for processing.
		/// </summary>
		public bool CanIWait()
		{
			return isPlaying && animate == 0 && matching == 0 && gravity == 0;
		}

		/// <summary>
		/// The strictest predicate: all four counters must be zero. The shuffle routine and booster
		/// replacement wait on it.
		/// </summary>
		public bool CanIFinish()
		{
			return isPlaying && animate == 0 && matching == 0 && gravity == 0 && processing == 0;
		}

		/// <summary>
		/// Same rules as FindMoves, plus the chip, lock-swap and slot-lock checks. wallsV is read
		/// for horizontal swaps and wallsH for vertical ones.
		/// </summary>
		public bool CanMakeSwap(int fromX, int fromY, int toX, int toY)
		{//checks whether it is possible to make a swap in this place

			// The cells are assumed to be neighbours; the method doesn't compare the two
			// positions, so callers pass adjacent coordinates.
			Field field = FieldAssistant.main.field;

			if (!field.slots[fromX, fromY])
			{
				return false;
			}
			if (!field.slots[toX, toY])
			{
				return false;
			}

			if (field.blocks[fromX, fromY] > 0)
			{
				return false;
			}
			if (field.blocks[toX, toY] > 0)
			{
				return false;
			}

			// Equal chip entries in both cells mean the swap would change nothing, so it is
			// rejected.
			if (field.chips[fromX, fromY] == field.chips[toX, toY])
			{
				return false;
			}

			if (fromY == toY && field.wallsV[fromX, fromY])
			{
				return false;
			}
			if (fromX == toX && field.wallsH[fromX, Mathf.Min(fromY, toY)])
			{
				return false;
			}

			if (field.lockchip[fromX, fromY] > 0)
			{
				return false;
			}
			if (field.lockchip[toX, toY] > 0)
			{
				return false;
			}

			if (field.honey[fromX, fromY] > 0)
			{
				return false;
			}
			if (field.honey[toX, toY] > 0)
			{
				return false;
			}

			Slot fromSlot = FieldAssistant.main.GetSlot(fromX, fromY);
			Slot toSlot = FieldAssistant.main.GetSlot(toX, toY);
			Chip fromChip = fromSlot.GetChip();
			Chip toChip = toSlot.GetChip();
			
			if (!(fromChip && toChip))
			{
				return false;
			}
			
			if (fromChip.LockSwap || toChip.LockSwap)
			{
				return false;
			}
			
			if (fromSlot.locked || toSlot.locked)
			{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// A chip is free when its slot passes IsSlotLocked, it is not matching and not
		/// swap-locked. With simple set, its chipType must also be Berry, which is how the shuffle
		/// restricts itself to plain chips.
		/// </summary>
		public bool IsChipFree(Slot slot, bool simple = false, bool withoutTransporters = false)
		{
			if (IsSlotLocked(slot, withoutTransporters))
			{
				return false;
			}
		
			if (!slot.GetChip() || slot.GetChip().matching || slot.GetChip().LockSwap)
			{
				return false;
			}
			
			if (simple && slot.GetChip().chipType != "Berry")
			{
				return false;
			}
			
			return true;
		}

	    /// <summary>
	    /// True when the rainbow's slot is not locked (transporters count as locks) and at least
	    /// one straight neighbour holds a chip that is unlocked, not matching and not excluded from
	    /// rainbow reactions. Shuffle treats such a rainbow as a playable move.
	    /// </summary>
	    public bool IsRainbowCanSwap(Slot slot)
	    {
	        if (IsSlotLocked(slot, true))
		    {
		        return false;
		    }
	        foreach (var side in Utils.straightSides)
	        {
	            var targetSlot = slot[side];
	            if (targetSlot != null && !IsSlotLocked(targetSlot, true) && !targetSlot.LockRainbowReaction)
				{
					var chip = targetSlot.GetChip();
					if (chip != null && !chip.LockSwap && !chip.matching && !chip.LockRainbowReaction)
					{
						return true;
					}
				}
	        }
	        return false;
	    }

		/// <summary>
		/// Checks the slot's own locked flag, then the field's blocks, lockchip and honey layers at
		/// its cell. Transporters count only when withoutTransporters is true, which makes the
		/// check stricter despite the name.
		/// </summary>
		public bool IsSlotLocked(Slot slot, bool withoutTransporters = false)
		{
			if (slot.locked)
			{
				return true;
			}
		
			var f = FieldAssistant.main.field;
			if (f.blocks[slot.x, slot.y] > 0)
			{
				return true;
			}
			if (f.lockchip[slot.x, slot.y] > 0)
			{
				return true;
			}
			if (f.honey[slot.x, slot.y] > 0)
			{
				return true;
			}
			if (withoutTransporters && f.transporters[slot.x, slot.y] > 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same as IsChipFree except that LockReplace stops replacement where IsChipFree checks
		/// LockSwap; booster placement uses this one.
		/// </summary>
		public bool CanReplaceChip(Slot slot, bool simple = false, bool withoutTransporters = false)
		{
			if (IsSlotLocked(slot, withoutTransporters))
			{
				return false;
			}
		
			if (!slot.GetChip() || slot.GetChip().LockReplace || slot.GetChip().matching)
			{
				return false;
			}
			
			if (simple && slot.GetChip().chipType != "Berry")
			{
				return false;
			}
			
			return true;
		}
		#endregion

		#region Logic
		/// <summary>
		/// Lists candidate swaps in two passes, horizontal pairs (x, x+1) then vertical pairs (y,
		/// y+1), with the same filters as CanMakeSwap. Each pair is swapped in place, both cells
		/// are analysed, and the pair is swapped back. Returns an empty list when the field object
		/// is inactive.
		/// </summary>
		internal List<Move> FindMoves()
		{//Find all moves
			List<Move> moves = new List<Move>();

			if(!FieldAssistant.main.gameObject.activeSelf)
			{
				return moves;
			}

			int width = FieldAssistant.width;
			int height = FieldAssistant.height;

			int x, y;
			Move move;
			Solution solution;
			SlotForChip slot;
			string prevChipType = string.Empty, nextChipType = string.Empty;
			Field f = FieldAssistant.main.field;

			// Stops one column short so x + 1 stays inside the width.
			for (x = 0; x < width - 1; x++)
			{
				for (y = 0; y < height; y++)
				{
					if (!f.slots[x, y])
					{
						continue;
					}
					if (!f.slots[x + 1, y])//If the slot does not exist
					{
						continue;
					}

					if (f.blocks[x, y] > 0)//If the field is blocked
					{
						continue;
					}
					if (f.blocks[x + 1, y] > 0)//If the field is blocked
					{
						continue;
					}

					if (f.chips[x, y] == f.chips[x + 1, y])
						continue;

					// The vertical wall between columns x and x+1 is stored at x, so one lookup
					// covers the pair.
					if (f.wallsV[x, y])
					{
						continue;
					}

					if (f.lockchip[x, y] > 0)
					{
						continue;
					}
					if (f.lockchip[x + 1, y] > 0)
					{
						continue;
					}

					if (f.honey[x, y] > 0)
					{
						continue;
					}
					if (f.honey[x + 1, y] > 0)
					{
						continue;
					}


					move = new Move();
					move.fromX = x;
					move.fromY = y;
					move.toX = x + 1;
					move.toY = y;

					// First of two calls: it swaps the chips so MatchAnaliz sees the board as it
					// would look after the move. AnalizSwap refuses the same cases both times, so
					// a refused pair stays untouched and is scored as is.
					AnalizSwap(move);

					Slot fromSlot = FieldAssistant.main.GetSlot(move.fromX, move.fromY);
					if(fromSlot == null)
					{
						continue;
					}
					slot = fromSlot.GetComponent<SlotForChip>();
					// A missing chip counts as Berry; this reads the chip that now sits in the
					// from cell after the trial swap.
					prevChipType = slot.chip == null ? "Berry" : slot.chip.chipType;

					solution = slot.MatchAnaliz();
					if (solution != null)
					{
						move.potencial += solution.potencial;
						move.solution = solution;
					}
					Slot checkSlot = FieldAssistant.main.GetSlot(move.toX, move.toY);
					if(checkSlot == null)
					{
						continue;
					}
					slot = checkSlot.GetComponent<SlotForChip>();
					solution = slot.MatchAnaliz();
					nextChipType = slot.chip == null ? "Berry" : slot.chip.chipType;
					
					if (solution != null)
					{
						// The to-cell's solution replaces the first only when its potential beats
						// the running total or no solution exists yet. Example: from-side 3 and
						// to-side 5 keeps the to-side solution and gives a total of 8.
						if (move.potencial < solution.potencial || move.solution == null)
						{
							move.solution = solution;
						}
					}
					if (solution != null)
					{
						move.potencial += solution.potencial;
					}
					// Second call swaps the chips back, restoring the board before the next pair
					// is tried.
					AnalizSwap(move);

					// && binds tighter than ||, so a pair is kept when it scores anything or when
					// both chips are non-Berry types even with zero potential. Callers that need a
					// real match drop moves whose solution is null.
					if (move.potencial != 0 || prevChipType != "Berry" && nextChipType != "Berry")
					{
						moves.Add(move);
					}
				}
			}
			// Vertical pass; mirrors the horizontal pass, with wallsH[x, y] guarding the edge
			// between rows y and y+1.
			for (x = 0; x < width; x++)
			{
				for (y = 0; y < height - 1; y++)
				{
					if (!f.slots[x, y])
					{
						continue;
					}
					if (!f.slots[x, y + 1])
					{
						continue;
					}

					if (f.blocks[x, y] > 0)
					{
						continue;
					}
					if (f.blocks[x, y + 1] > 0)
					{
						continue;
					}

					if (f.chips[x, y] == f.chips[x, y + 1])
						continue;

					if (f.wallsH[x, y])
					{
						continue;
					}

					if (f.lockchip[x, y] > 0)
					{
						continue;
					}
					if (f.lockchip[x, y + 1] > 0)
					{
						continue;
					}

					if (f.honey[x, y] > 0)
					{
						continue;
					}
					if (f.honey[x, y + 1] > 0)
					{
						continue;
					}

					move = new Move();
					move.fromX = x;
					move.fromY = y;
					move.toX = x;
					move.toY = y + 1;

					AnalizSwap(move);

					Slot fromSlot = FieldAssistant.main.GetSlot(move.fromX, move.fromY);
					if(fromSlot == null)
					{
						continue;
					}
					slot = fromSlot.GetComponent<SlotForChip>();
					prevChipType = slot.chip == null ? "Berry" : slot.chip.chipType;

					solution = slot.MatchAnaliz();
					if (solution != null)
					{
						move.potencial += solution.potencial;
						move.solution = solution;
					}
					Slot checkSlot = FieldAssistant.main.GetSlot(move.toX, move.toY);
					if(checkSlot == null)
					{
						continue;
					}
					slot = checkSlot.GetComponent<SlotForChip>();
					solution = slot.MatchAnaliz();
					nextChipType = slot.chip == null ? "Berry" : slot.chip.chipType;
					if (solution != null)
					{
						if (move.potencial < solution.potencial || move.solution == null)
						{
							move.solution = solution;
						}
					}
					if (solution != null)
					{
						move.potencial += solution.potencial;
					}
					AnalizSwap(move);

					if (move.potencial != 0 || prevChipType != "Berry" && nextChipType != "Berry")
					{
						moves.Add(move);
					}
                }
            }
            return moves;
        }

		/// <summary>
		/// Runs MatchAnaliz on every chip slot of the current board and returns the solutions
		/// already present, with no swaps made.
		/// </summary>
		private List<Solution> FindSolutions()
		{//Find the combination
			List<Solution> solutions = new List<Solution>();
			Solution solution;
			foreach (SlotForChip slot in FieldAssistant.main.allSlotsForChip)
			{
				solution = slot.MatchAnaliz();
				if (solution != null)
				{
					solutions.Add(solution);
				}
			}
			return solutions;
		}

		/// <summary>
		/// Swaps the two chips' slots, but only if both chips exist, neither is swap-locked and
		/// neither slot is locked. Calling it twice on the same move restores the board.
		/// </summary>
		private void AnalizSwap(Move move)
		{//Process the selected move
			Slot fromSlot = FieldAssistant.main.GetSlot(move.fromX, move.fromY);
			Slot toSlot = FieldAssistant.main.GetSlot(move.toX, move.toY);
			Chip fromChip = fromSlot.GetChip();
			Chip toChip = toSlot.GetChip();
			
			if (!(fromChip && toChip))
			{
				return;
			}

			if (fromChip.LockSwap || toChip.LockSwap)
			{
				return;
			}
			
			if (fromSlot.locked || toSlot.locked)
			{
				return;
			}

			fromSlot.SetChip(toChip);
			toSlot.SetChip(fromChip);
		}

		/// <summary>
		/// Resolves one solution around its base cell. It walks out in each flagged direction
		/// collecting matchable chips of the same id and notifies the match handlers. Four or more
		/// in a line, or a custom solution with destroyable chips, collapse into a powerup;
		/// otherwise every chip is matched in place.
		/// </summary>
		public void MatchSolution(Solution solution)
		{
			if(disableMatchProcess)
			{
				return;
			}
			// Counted before the checks below, so a solution whose base chip is missing or not
			// matchable still counts as a board event for the hint and shuffle routines.
			EventCount++;
            int x0 = solution.x, y0 = solution.y;
            int x, y;
            Slot baseSlot = FieldAssistant.main.GetSlot(x0, y0);
            Chip baseChip = baseSlot.GetChip();
            int width = FieldAssistant.main.field.width;
            int height = FieldAssistant.main.field.height;
            Slot slot;
            Chip chip;

            // Local tracker for the most recently moved chip; it starts at -1 so any chip with a
            // movement id of 0 or more wins. Its cell becomes the powerup's position.
            int lastX = -1, lastY = -1, lastMovementId = -1;

            if (baseChip == null)
            {
                return;
            }
            if(!baseChip.IsMatcheble())
            {
                return;
            }

            List<Chip> solutionChips = new List<Chip>();
	        List<Chip> processedChipsH = new List<Chip>();
	        List<Chip> processedChipsV = new List<Chip>();

            lastMatchNum = 0;

            if (solution.h)
            {
                // Each walk stops at the first missing slot, empty slot, different id or
                // non-matchable chip, so only the unbroken run next to the base is collected.
                for (x = x0 + 1; x < width; x++)
                {
                    slot = FieldAssistant.main.GetSlot(x, y0);
                    if (!slot)
                    {
                        break;
                    }
                    if (!slot.GetChip())
                        break;
                    chip = slot.GetChip();
                    if (chip.id == baseChip.id)
                    {
                        if (!chip.IsMatcheble())
                            break;
                        // A strict comparison keeps the first chip seen on ties, so the base chip,
                        // checked after all walks, wins only with a strictly higher id.
                        if (chip.movementID > lastMovementId)
                        {
                            lastMovementId = chip.movementID;
                            lastX = x;
                            lastY = y0;
                        }

                        solutionChips.Add(chip);
						// Chips that cannot be destroyed or sit in a locked slot are still part of
						// the match but are kept out of the collapse lists.
						if (!chip.LockDestroy && !slot.locked)
	                        processedChipsH.Add(chip);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            if (solution.h)
            {
                for (x = x0 - 1; x >= 0; x--)
                {
                    slot = FieldAssistant.main.GetSlot(x, y0);
                    if (!slot)
                    {
                        break;
                    }
                    if (!slot.GetChip())
                        break;
                    chip = slot.GetChip();
                    if (chip.id == baseChip.id)
                    {
                        if (!chip.IsMatcheble())
                            break;
                        if (chip.movementID > lastMovementId)
                        {
                            lastMovementId = chip.movementID;
                            lastX = x;
                            lastY = y0;
                        }
                        
                        solutionChips.Add(chip);
						if (!chip.LockDestroy && !slot.locked)
	                        processedChipsH.Add(chip);
                    }
                    else
                    {
                        break;
                    }
                }
            }


            if (solution.v)
            {
                for (y = y0 + 1; y < height; y++)
                {
                    slot = FieldAssistant.main.GetSlot(x0, y);
                    if (!slot)
                    {
                        break;
                    }
                    if (!slot.GetChip())
                        break;
                    chip = slot.GetChip();
                    if (chip.id == baseChip.id)
                    {
                        if (!chip.IsMatcheble())
                            break;
                        if (chip.movementID > lastMovementId)
                        {
                            lastMovementId = chip.movementID;
                            lastX = x0;
                            lastY = y;
                        }

                        solutionChips.Add(chip);
						if (!chip.LockDestroy && !slot.locked)
	                        processedChipsV.Add(chip);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            if (solution.v)
            {
                for (y = y0 - 1; y >= 0; y--)
                {
                    slot = FieldAssistant.main.GetSlot(x0, y);
                    if (!slot)
                    {
                        break;
                    }
                    if (!slot.GetChip())
                        break;
                    chip = slot.GetChip();
                    if (chip.id == baseChip.id)
                    {
                        if (!chip.IsMatcheble())
                            break;
                        if (chip.movementID > lastMovementId)
                        {
                            lastMovementId = chip.movementID;
                            lastX = x0;
                            lastY = y;
                        }

                        solutionChips.Add(chip);
						if (!chip.LockDestroy && !slot.locked)
	                        processedChipsV.Add(chip);
                    }
                    else
                    {
                        break;
                    }
                }
            }


            if (solution.customSol != null && solution.customSol.Length > 0)
            {
                solutionChips.AddRange(solution.customSol);
            }

            if (baseChip.movementID > lastMovementId)
            {
                lastMovementId = baseChip.movementID;
                lastX = x0;
                lastY = y0;
            }

	        solutionChips.Add(baseChip);

			// Match handlers see the full chip list, including custom and base chips, before the
			// collapse or per-chip processing begins.
			EventManager.Notify<IMatchLogic>(
				logic =>
				{
					logic.ProcessLogic(solutionChips);
				});
            
			if (!baseChip.LockDestroy && !baseSlot.locked)
				processedChipsV.Add(baseChip);
	        
	        if (solution.customSol == null || solution.customSol.Length == 0)
	        {
		        // Powerup level is count minus 3: a run of 4 gives 1 and a run of 5 gives 2. If no
		        // chip is destroyable, the method falls through to plain matching.
		        if (solution.count >= 4)
		        {
			        if (processedChipsV.Count > 0 || processedChipsH.Count > 0)
			        {
				        // The base chip, if destroyable, was added to the vertical list first, so
				        // it becomes element 0 of the merged list.
				        processedChipsV.AddRange(processedChipsH);

				        int tmpX = lastX;
				        int tmpY = lastY;
				        Slot targetSlot = baseSlot.x == tmpX && baseSlot.y == tmpY
					        ? baseSlot
					        : FieldAssistant.main.GetSlot(tmpX, tmpY);
				        // When the most recently moved cell cannot host the powerup, the first
				        // destroyable chip's cell is used instead, which is the base cell whenever
				        // the base chip qualifies.
				        bool isLocked = targetSlot.GetChip().LockDestroy || targetSlot.locked;
				        if (isLocked)
				        {
					        tmpX = processedChipsV[0].parentSlot.slot.x;
					        tmpY = processedChipsV[0].parentSlot.slot.y;
				        }

				        foreach (var sol in processedChipsV)
				        {
					        sol.collapseToPowerup = true;
				        }
				
				        AnimationAssistant.Instance.CollapseChipsToBomb(solution.count - 3, tmpX, tmpY, 
					        processedChipsV, solutionChips);

				        foreach (var sol in solutionChips)
				        {
					        if (!sol.LockSwap)
					        {
						        lastMatchNum++;
					        }
				        }

				        return;
			        }
		        }
	        }
	        else if (solution.customSol.Length > 0)
	        {
		        // Custom solution chips join the collapse list under the same destroyable and
		        // unlocked rule, and collapse with level 0.
		        foreach (var sol in solution.customSol)
		        {
			        if (!sol.LockDestroy && !sol.parentSlot.slot.locked)
				        processedChipsV.Add(sol);
		        }

		        if (processedChipsV.Count > 0)
		        {
			        int tmpX = lastX;
			        int tmpY = lastY;
			        Slot targetSlot = baseSlot.x == tmpX && baseSlot.y == tmpY
				        ? baseSlot
				        : FieldAssistant.main.GetSlot(tmpX, tmpY);
			        bool isLocked = targetSlot.GetChip().LockDestroy || targetSlot.locked;
			        if (isLocked)
			        {
				        tmpX = processedChipsV[0].parentSlot.slot.x;
				        tmpY = processedChipsV[0].parentSlot.slot.y;
			        }

			        foreach (var sol in processedChipsV)
			        {
			            sol.collapseToPowerup = true;
			        }

			        AnimationAssistant.Instance.CollapseChipsToBomb(0, tmpX, tmpY, 
				        processedChipsV, solutionChips);

			        foreach (var sol in solutionChips)
			        {
				        if (!sol.LockSwap)
					        lastMatchNum++;
			        }

			        return;
		        }
	        }

	        // Plain match: count the non-swap-locked chips, then have each chip's slot process the
	        // match.
	        foreach (Chip sol in solutionChips)
	        {
		        if (!sol.LockSwap)
			        lastMatchNum++;
	        }

	        foreach (Chip sol in solutionChips)
	        {
		        sol.parentSlot.slot.ProcessMatch(true);
	        }
	        
        }
		
		/// <summary>
		/// Pre-increments, so the first call after ResetMainProperties returns 1; these ids feed
		/// the movementID comparison in MatchSolution.
		/// </summary>
		public int GetMovementID()
		{
			return ++lastMovementId;
		}

		/// <summary>
		/// Each time the board is idle after the delay and EventCount has grown since the last
		/// check, it records the new count and runs Shuffle with isPlaying cleared. This freezes
		/// every other phase until the shuffle ends.
		/// </summary>
		private IEnumerator ShuffleRoutine()
		{
			int shuffleOrder = 0;
			float delay = 1f;

			while (true)
			{
				yield return Utils.WaitFor(CanIFinish, delay);
				if (EventCount > shuffleOrder && isPlaying)
				{
					
					shuffleOrder = EventCount;
					isPlaying = false;
					yield return Shuffle(false);
					isPlaying = true;
				}
			}
		}

		/// <summary>
		/// Auto-matches ready-made solutions. Each pass waits until searching is allowed and
		/// matches the solution with the highest potential, keeping the first on ties. If the same
		/// nonzero count repeats more than 500 passes in a row, the routine ends for the rest of
		/// the session.
		/// </summary>
		private IEnumerator FindingSolutionsRoutine()
		{
			int counter = 0;
			int solutionsCount = 0;
			int prevSolutionsCount = 0;
			while (true)
			{
				if (isPlaying)
				{
					yield return Utils.WaitFor(CanISeachSolutions, 0.1f);

					List<Solution> solutions = FindSolutions();

					solutionsCount = solutions.Count;
					if (solutionsCount > 0)
					{
						// Passes with no solutions leave both counter and prevSolutionsCount
						// unchanged; only a different nonzero count resets the counter.
						if(solutionsCount == prevSolutionsCount)
						{
							if(++counter > 500)
							{
								yield break;
							}
						}
						else
						{
							counter = 0;
						}
						prevSolutionsCount = solutionsCount;

						Solution bestSolution = solutions[0];
						for (int i = 0; i < solutions.Count; i++)
						{
							if (solutions[i].potencial > bestSolution.potencial)
							{
								bestSolution = solutions[i];
							}
						}

						MatchSolution(bestSolution);
					}
					else
					{
						yield return null;
					}
				}
				else
				{

					yield return null;
				}
			}
		}

		/// <summary>
		/// Every wait on CanIWait with the 5-second delay shows at most one hint per new EventCount
		/// value, so an unchanged board is not hinted twice.
		/// </summary>
		private IEnumerator ShowingHintRoutine()
		{
			int hintOrder = 0;
			float delay = 5f;

			while (true)
			{
				if (showHint)
				{
					yield return Utils.WaitFor(CanIWait, delay);

					if (hintOrder < EventCount)
					{
						hintOrder = EventCount;
						ShowHint();
					}
				}
				else
				{
					yield return null;
				}
			}
		}

		/// <summary>
		/// With f false, it returns early when any real move exists, or when a bomb or swap rocket
		/// sits on a free chip, or a rainbow can swap. Otherwise it shows the shuffle popup, swaps
		/// free Berry chips at random, and animates the moved chips back to their slots.
		/// </summary>
		private IEnumerator Shuffle(bool f)
		{
			bool force = f;
			List<Move> moves = FindMoves();
			for (int i = moves.Count - 1; i >= 0; i--)
			{
				if (moves[i] == null || moves[i].solution == null)
				{
					moves.RemoveAt(i);
				}
			}
			// Only moves with a solution count here, after the null-solution entries were removed
			// above.
			if (moves.Count > 0 && !force) //If there is potential movement or Shuffle happened too often, the show is terminated
			{
				yield break;
			}
			if (FieldAssistant.main.HasCachedItems(typeof(Bomb)))
			{ 
				//If the presence of bombs , then no need to shuffle
                foreach (Bomb bomb in FieldAssistant.main.GetCachedItems(typeof(Bomb)))
                {
	                if (bomb && bomb.parentSlot && bomb.parentSlot.slot)
	                {
		                Slot slot = bomb.parentSlot.slot;
		                if (IsChipFree(slot))
		                {
			                yield break;
		                }
	                }
                }
			}
			if (FieldAssistant.main.HasCachedItems(typeof(Rainbow))) 
			{
				//If the presence of bombs , then no need to shuffle
                foreach (Rainbow rainbow in FieldAssistant.main.GetCachedItems(typeof(Rainbow)))
                {
	                if (rainbow && rainbow.GetChip().parentSlot && rainbow.GetChip().parentSlot.slot)
	                {
		                Slot slot = rainbow.GetChip().parentSlot.slot;
		                if (IsRainbowCanSwap(slot))
		                {
			                yield break;
		                }
	                }
                }
			}
			if (FieldAssistant.main.HasCachedItems(typeof(SwapRocket)))
			{ 
				//If the presence of bombs , then no need to shuffle
                foreach (SwapRocket swapRocket in FieldAssistant.main.GetCachedItems(typeof(SwapRocket)))
                {
	                if (swapRocket && swapRocket.parentSlot && swapRocket.parentSlot.slot)
	                {
		                Slot slot = swapRocket.parentSlot.slot;
		                if (IsChipFree(slot))
		                {
			                yield break;
		                }
	                }
                }
			}

			HUDController.Instance.ShowShufflePopup();
			
			yield return new WaitForSeconds(1);
			
			List<Solution> solutions = FindSolutions();
			// Keeps reshuffling while f is set (first pass of a forced shuffle), no real move
			// exists, or the board already holds a ready-made match. It stops once there is at
			// least one move and nothing would match on its own.
			while (f || (moves.Count == 0 || solutions.Count > 0))
			{//We try... we try..., until it can bring about the perfect combination 
				f = false;

				// Every pass is a board change, which lets the hint and shuffle routines react
				// afterwards.
				EventCount++;
				List<SlotForChip> sc = FieldAssistant.main.allSlotsForChip;
				int rand = 0;
				for (int i = 0; i < sc.Count; i++)
				{
					rand = UnityEngine.Random.Range(0, i - 1);
					// Both chips must be free plain Berry chips, so specials and locked cells keep
					// their places.
					if (sc[i].chip && sc[rand].chip && IsChipFree(sc[i].slot, true) && IsChipFree(sc[rand].slot, true))
					{
						AnimationAssistant.Instance.SwapTwoItemNow(sc[i].chip, sc[rand].chip);
					}
				}
				
				// One frame is yielded after the swaps and another after the rescan.
				yield return 0;
				moves = FindMoves();
				for (int i = moves.Count - 1; i >= 0; i--)
				{
					if (moves[i] == null || moves[i].solution == null)
					{
						moves.RemoveAt(i);
					}
				}
				solutions = FindSolutions();
				yield return 0;
			}
			
			var actionChips = new List<Chip>();
			foreach (SlotForChip scc in FieldAssistant.main.allSlotsForChip)
			{
				// Chips whose transform is away from their slot are the ones the swaps moved; only
				// these get the tween and fade animations.
				if (scc.chip && scc.chip.transform.position != scc.transform.position)
				{
					actionChips.Add(scc.chip);
				}
			}

			foreach (Chip chip in actionChips)
			{
				// A 0.5-second move overlaps the fade-out; the 0.3 and 0.2 second waits then step
				// through fade-in and idle, and 0.5 seconds pass after the popup hides.
				chip.transform.DOMove(chip.parentSlot.transform.position, 0.5f).SetEase(Ease.InOutQuad);
				chip.animations.PlayFadeOutAnimation(chip.childAnimController);
			}
			
			yield return new WaitForSeconds(0.3f);
			
			foreach (Chip chip in actionChips)
			{
				chip.animations.PlayFadeInAnimation(chip.childAnimController);
			}
			
			yield return new WaitForSeconds(0.2f);
			foreach (Chip chip in actionChips)
			{
				chip.animations.PlayIdleAnimation(chip.childAnimController);
			}
			
			HUDController.Instance.HideShufflePopup();
			yield return new WaitForSeconds(0.5f);

			yield break;
		}


		/// <summary>
		/// Picks a random move with a solution and flashes its chips, tagged with the current
		/// EventCount. Without a custom chip list it flashes the run from x - negH to x + posH (or
		/// the vertical one), skipping the solution cell. Example: x 4, negH 1, posH 2 flashes
		/// columns 3, 5 and 6.
		/// </summary>
		private void ShowHint()
		{//Видам подсказку
			List<Move> moves = FindMoves();
			for (int i = moves.Count - 1; i >= 0; i--)
			{
				if (moves[i] == null || moves[i].solution == null)
				{
					moves.RemoveAt(i);
				}
			}
			if (moves.Count == 0)
			{

				if (!FieldAssistant.main.HasCachedItems(typeof(Bomb)) && !FieldAssistant.main.HasCachedItems(typeof(Rainbow)))
				{
				}

				return;
			}

			int idx = UnityEngine.Random.Range(0, moves.Count);
			Move move = moves[idx];
			if (move.solution == null)
			{
				return;
			}

			if (move.solution.customSol != null)
			{
				foreach (Chip chip in move.solution.customSol)
				{
					chip.Flashing(EventCount);
				}
			}
			else
			{
				if (move.solution.h)
				{
					for (int i = move.solution.x - move.solution.negH; i <= move.solution.x + move.solution.posH; i++)
					{
						if (i != move.solution.x)
							FieldAssistant.main.GetSlot(i, move.solution.y).GetChip().Flashing(EventCount);
					}
				}
				if (move.solution.v)
				{
					for (int i = move.solution.y - move.solution.negV; i <= move.solution.y + move.solution.posV; i++)
					{
						if (i != move.solution.y)
							FieldAssistant.main.GetSlot(move.solution.x, i).GetChip().Flashing(EventCount);
					}
				}
			}
			// The swapped cells are flashed too unless one of them is the solution cell, which
			// avoids flashing the same chip twice.
			if (move.fromX != move.solution.x || move.fromY != move.solution.y)
			{
				FieldAssistant.main.GetSlot(move.fromX, move.fromY).GetChip().Flashing(EventCount);
			}
			if (move.toX != move.solution.x || move.toY != move.solution.y)
			{
				FieldAssistant.main.GetSlot(move.toX, move.toY).GetChip().Flashing(EventCount);
			}
		}

		/// <summary>
		/// Result of MatchAnaliz at cell x, y: h and v mark line matches, posH/negH and posV/negV
		/// give their reach on each side, count feeds the powerup level, and potencial ranks
		/// solutions. A non-null customSol replaces the line cells.
		/// </summary>
		public class Solution
		{//Block of information about the combination, made on the polygon
			public int count;
			public int potencial;
            public int id;

			public int x;
			public int y;

			public bool v;
			public bool h;
			public int posV;
			public int negV;
			public int posH;
			public int negH;
            public Chip[] customSol;
        }

		/// <summary>
		/// Solution variant carrying an explicit slot array.
		/// </summary>
		public class BombSolution : Solution
		{
			public Slot[] slots;
		}

		/// <summary>
		/// A candidate swap from FindMoves: potencial sums both sides' scores, and solution is the
		/// higher-scoring one, or null when neither side matches.
		/// </summary>
		public class Move
		{//The data block of the movement
			public int fromX;
			public int fromY;
			public int toX;
			public int toY;
			public Solution solution;
			public int potencial;
			public bool powerup;
		}
		#endregion
		#endregion
	}
}

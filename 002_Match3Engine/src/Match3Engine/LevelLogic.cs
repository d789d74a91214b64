/*
 * Runs one match-3 level session. Initialize reads the level balance to set the move or time
 * limit, the energy cap and the reward list, adds one mini-logic component for each special field
 * feature, and starts either MainRoutine (moves) or TimerRoutine (time). Both routines call
 * ProcessFirstMove once the move counter first changes. When the limit runs out and the level is
 * not complete, they open an out-of-moves or time-up window. Energy passed to CollectEnergy fills
 * an EnergyBottle, and a full bottle spawns a rainbow chip. On completion, OnLevelCompleted sets
 * the coin rewards, then FinishLevelRoutine or ForceFinishLevel turns leftover moves or seconds
 * into powerups, detonates them, hides the field and runs finish routines gathered from
 * IMatch3TaskLogic listeners. Long steps hold the session busy by raising and lowering the
 * SessionAssistant counters (processing, animate, matching) and wait on CanIFinish or CanIWait
 * before going on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Assets.Scripts.Core;

namespace Match3Engine {
	public class LevelLogic : MonoBehaviour {
		/// <summary>
		/// Starts true, is set true again by Initialize and is cleared only by ResetAll.
		/// </summary>
		protected bool _playing = true;
        /// <summary>
        /// Star count put in the reward list when the balance has no explicit rewards, and sent to
        /// analytics for Hinter levels.
        /// </summary>
        private int _rewardStars = 1;
        /// <summary>
        /// Handed to GameController and to every IMatch3TaskLogic listener on completion;
        /// Initialize either swaps in the balance's own list (the same object, so edits reach the
        /// balance too) or appends Stars and Coins entries.
        /// </summary>
        protected List<Match3Level.LevelReward> rewards = new List<Match3Level.LevelReward>();
        /// <summary>
        /// Filled with each listener's FinishLevelRoutine at the end of a finish and run one after
        /// another; OnLevelCompleted clears it first.
        /// </summary>
        protected List<IEnumerator> finishRoutines = new List<IEnumerator>();


        #region LevelLogic properties
        public virtual bool IsPlaying {
            get { return _playing; }
        }
        public virtual bool IsComplete {
            get { return _complete; }
        }
        public virtual bool IsFailed {
            get { return _failed; }
        }
        /// <summary>
        /// Raised once by ProcessFirstMove and then set to null, so handlers added later never
        /// fire.
        /// </summary>
        public event UnityAction OnFirstMoveMaked;
		public List<Match3Level.LevelReward> Rewards {
			get { return rewards; }
		}

		public virtual int Score {
			get { return _score; }
		}

		/// <summary>
		/// The setter also pushes the value to the HUD; writing _timeLeft directly skips that
		/// update.
		/// </summary>
		public virtual float TimeLeft {
			get { return _timeLeft; }
			set {
				_timeLeft = value;
				MonoSingleton<HUDController>.Instance.SetTimeLeft(_timeLeft);
			}
		}
		/// <summary>
		/// Like TimeLeft, the setter updates the HUD; first-move detection compares the backing
		/// field with _startMovesCount.
		/// </summary>
		public virtual int MovesCount {
			get { return _movesCount; }
			set {
				_movesCount = value;
				MonoSingleton<HUDController>.Instance.SetMovesCount(_movesCount);
			}
		}
		public virtual int EventCount {
			get { return _eventsCount; }
			set {
				_eventsCount = value;
			}
		}
		public int FailsCount {
			get { return _failsCount; }
		}
		/// <summary>
		/// True only when the balance gave a positive time and no positive move count.
		/// </summary>
		public bool IsTimerSession {
			get { return _timerSession; }
		}
		protected int CollectedCoinsCount {
			get { return _collectedCoinsCount; }
			set { _collectedCoinsCount = value; }
		}
		/// <summary>
		/// Coins earned beyond the base reward, never below zero: with a base of 50 and 73
		/// collected this gives 23.
		/// </summary>
		public int AdditionalCoinsCount { get { return Mathf.Max(0, CollectedCoinsCount - coinBaseReward); } }
		/// <summary>
		/// Coin number shown on the HUD. It starts at the base reward when finishing and rises by
		/// one as each flying coin lands, so it trails CollectedCoinsCount.
		/// </summary>
		protected int ViewCoinsCount { get; set; }
		public float Liquid {
			get { return _energyBottle.Liquid; }
		}
		public bool IsFirstMoveMaked { get; private set; }
		public Match3LevelAnalyticsCollector AnalyticsCollector { get; private set; }
		public virtual bool IsFinished {
			get { return _finished; }
		}

		#endregion

		protected int _score;
		protected int _energy;
		protected float _timeLeft;
		protected int _movesCount;
		protected int _eventsCount;
		protected int _failsCount;
        /// <summary>
        /// MovesCount captured in FinishLevelRoutine just before leftover moves are turned into
        /// powerups.
        /// </summary>
        int _movesCountBeforeConvert;
		protected bool _complete;
		protected bool _failed;
		protected bool _finished;
		protected bool _timerSession;
		protected int _collectedCoinsCount;
		/// <summary>
		/// Seconds waited after the HUD is hidden on a skipped finish; also passed to the rainbow
		/// flight animation in SpentEnergyRoutine.
		/// </summary>
		const float SKIP_COLLAPSE_EXIT_TIME = 1.5f;

		protected Coroutine _mainRoutineRef;
		protected Coroutine _timerRoutineRef;
		protected List<LevelMiniLogic> miniLogics;

		protected int _startMovesCount;
		/// <summary>
		/// Explosion-chain state: _lastChainMovesCount is the MovesCount seen at the latest
		/// explosion, _lastExplosionPos sums their positions, _chainLength counts explosions within
		/// one move, and _hasExplosionChain makes CollectEnergy scale energy by 1.5.
		/// </summary>
		int _lastChainMovesCount;
		Vector3 _lastExplosionPos;
		int _chainLength;
		bool _hasExplosionChain;
		/// <summary>
		/// When set, FinishLevelRoutine stops right after marking the level finished.
		/// </summary>
		internal bool __debugMode;

		EnergyBottle _energyBottle;
		/// <summary>
		/// Set by SkipCollapseProcessAndFinish so that the restarted FinishLevelRoutine skips the
		/// conversion block.
		/// </summary>
		bool skipCollapse;

		#region NEW Virtual methods
		/// <summary>
		/// Count from the Coins entry of rewards, set by SetBaseCoinsReward; 0 when there is none.
		/// </summary>
		protected int coinBaseReward;
		public int MaxEnergyForRainbow {
			get { return _maxEnergyForRainbow; }
		}

		/// <summary>
		/// Bottle capacity: the balance's capacity, or 20 when it is not positive or there is no
		/// balance.
		/// </summary>
		protected int _maxEnergyForRainbow;

		/// <summary>
		/// _continuePlayCount counts accepted ApplyGoods calls; _anyDepositsBefore is set in
		/// Initialize from whether the IAP history holds an item from the "Match3Scene" scene.
		/// </summary>
		int _continuePlayCount;
		int _rewardedVideoViews;
		int _depositsCount;
		bool _depositor;
		bool _newDepositor;
		bool _anyDepositsBefore;
        int _noobHelpCount;
        public int NoobHelpCount {
            get { return _noobHelpCount; }
        }

        /// <summary>
        /// Raised each time the energy bottle fills, through the lambda subscribed in Initialize.
        /// </summary>
        int _x_boosterUsed;
        public int XBoosterUsed {
            get { return _x_boosterUsed; }
        }

		IAPHistory iapHistory;

        /// <summary>
        /// Adds up across calls; nothing here resets it.
        /// </summary>
        public void OnNoobHelp(int noobHelpCount)
		{
			_noobHelpCount += noobHelpCount;
        }

		/// <summary>
		/// Records 1 if an ad for lives was viewed before this level, and clears the flag so the
		/// next level starts at 0.
		/// </summary>
		void UpdateAdsViewCount() {
			var advMgr = MonoSingleton<AdvertisementManager>.Instance;
			_rewardedVideoViews = advMgr.AdViewForLivesBeforeLevel ? 1 : 0;
			advMgr.AdViewForLivesBeforeLevel = false;
        }

		/// <summary>
		/// Sums deposits made before and during the level, then zeroes both counters. The player
		/// counts as a new depositor only if they deposited now and no Match3Scene item existed at
		/// Initialize.
		/// </summary>
		void UpdateDepositsCount() {
			if (iapHistory == null)
				return;

			_depositsCount = iapHistory.DepositsOnLvl + iapHistory.DepositsBeforeLevel;
			_depositor = _depositsCount > 0;
			_newDepositor = _depositor && !_anyDepositsBefore;
			iapHistory.DepositsBeforeLevel = 0;
			iapHistory.DepositsOnLvl = 0;
		}

		/// <summary>
		/// Only Hinter levels report the star reward; other types report 0. After reporting, Gross
		/// and DepositsOnLvl are reset so the next level's totals start from zero.
		/// </summary>
		public void TrackLevelCompleted(int coinsEarned) {
            if (LevelLoadController.Match3Type == Match3Type.Hinter) {
				AnalyticsCollector.OnLevelComplete(coinsEarned, _rewardStars);
            } else {
				AnalyticsCollector.OnLevelComplete(coinsEarned, 0);
            }
			UpdateAdsViewCount();

			if (MonoSingleton<AnalyticsController>.HasInstance) {
				var levelData = AnalyticsCollector.GetLevelEndAnalyticsData(true);
				if (MonoSingleton<ABAnalytics>.HasInstance && levelData.isABLevel) {
					MonoSingleton<ABAnalytics>.Instance.OnLevelEnd(levelData);
				}
				MonoSingleton<AnalyticsController>.Instance.LevelAttempts(levelData);
			}
			if (iapHistory != null) {
				iapHistory.Gross = 0f;
				iapHistory.DepositsOnLvl = 0;
			}
		}

		/// <summary>
		/// Reports zero coins and stars; exit is passed on so analytics can tell a quit from
		/// running out of moves or time.
		/// </summary>
		public void TrackLevelFailed(bool exit = false ) {
			AnalyticsCollector.OnLevelComplete(0, 0);
			UpdateAdsViewCount();

			if (MonoSingleton<AnalyticsController>.HasInstance) {
				var levelData = AnalyticsCollector.GetLevelEndAnalyticsData(false, exit);
				if (MonoSingleton<ABAnalytics>.HasInstance && levelData.isABLevel) {
					MonoSingleton<ABAnalytics>.Instance.OnLevelEnd(levelData);
				}
				if (MonoSingleton<AnalyticsController>.HasInstance) {
					MonoSingleton<AnalyticsController>.Instance.LevelAttempts(levelData);
				}
			}

			if (iapHistory != null) {
				iapHistory.Gross = 0f;
				iapHistory.DepositsOnLvl = 0;
			}
		}

		/// <summary>
		/// Call once after the component is added: it subscribes handlers to a new EnergyBottle and
		/// adds mini-logic components, so a second call would duplicate both.
		/// </summary>
		public virtual void Initialize(Match3Level.FieldData fd) {
			if (MonoSingleton<StorageController>.HasInstance) {
				iapHistory = MonoSingleton<StorageController>.Instance.IAPHistory;
				if (iapHistory != null) {
					// Checked here, before any deposit on this level, so UpdateDepositsCount can
					// tell first-time depositors apart.
					_anyDepositsBefore = iapHistory.GetItems().Exists(x => x.sceneName == "Match3Scene");
				}
			}

			// OnBottleFill gets two handlers: one spawns the rainbow, the other counts the fill in
			// _x_boosterUsed.
			_energyBottle = gameObject.AddComponent<EnergyBottle>();
			_energyBottle.OnBottleLiquidChange += OnEnergyBottleLiquidChange;
			_energyBottle.OnBottleFill += OnEnergyBottleFill;
			_energyBottle.OnBottleFillingStart += OnEnergyBottleFillingStart;
			_energyBottle.OnBottleFillingFinish += OnEnergyBottleFillingFinish;
            _energyBottle.OnBottleFill += (bottle) => {
                _x_boosterUsed += 1;
            };

			Match3Level.LevelBalance lb = LevelLoadController.currLevelBalance;
			if (lb != null) {
				_movesCount = lb.steps;
				_timeLeft = lb.time;

				_maxEnergyForRainbow = lb.capacity > 0 ? lb.capacity : 20;
				_energyBottle.SetMaxLiquid(_maxEnergyForRainbow);

				// With explicit rewards, the Coins entry is overwritten with lb.coins, or added if
				// missing, so the coin amount always comes from the balance.
				if (lb.levelRewards.Count > 0) {
					rewards = lb.levelRewards;
					Match3Level.LevelReward wkCoins = lb.levelRewards.Find(x => x.type == SoftCurrencyType.Coins);
					if (wkCoins != null) {
						wkCoins.count = lb.coins;
					} else {
						rewards.Add(new Match3Level.LevelReward() { type = SoftCurrencyType.Coins, count = lb.coins });
					}
				} else {
                    // Without explicit rewards, a Stars entry is added unless withoutReward is
                    // set, and a Coins entry only for a nonzero coin amount.
                    if (!lb.withoutReward)
                        rewards.Add(new Match3Level.LevelReward { type = SoftCurrencyType.Stars, count = _rewardStars });

					if (lb.coins != 0)
						rewards.Add(new Match3Level.LevelReward { type = SoftCurrencyType.Coins, count = lb.coins });
				}
			} else {
                // With no balance, _movesCount and _timeLeft keep their current values (0 on a
                // fresh component), so the check further down falls back to 50 moves.
                _energyBottle.SetMaxLiquid(20);
				rewards.Add(new Match3Level.LevelReward { type = SoftCurrencyType.Coins, count = 50 });
			}

			// Decided before the 50-move fallback, so the fallback never makes a timer session.
			// Example: time 60 and moves 0 give a timer session; time 60 and moves 20 give a moves
			// session with the time ignored.
			_timerSession = (_timeLeft > 0) && (_movesCount <= 0);
			_eventsCount++;
			_playing = true;
			miniLogics = new List<LevelMiniLogic>();

			// Coral
			if (HasCoral(fd)) {
                HoneyMiniLogic cl = gameObject.AddComponent<HoneyMiniLogic>();
                cl.Initialize(fd);
                miniLogics.Add(cl);
            }

			// Butterfly
			if (HasButterfly(fd)) {
				ButterflyMiniLogic bml = gameObject.AddComponent<ButterflyMiniLogic>();
				bml.Initialize(fd);
				miniLogics.Add(bml);
			}
			// Jam
			if (fd.jam != null && 0 < fd.jam.total) {
                JuiceMiniLogic jml = gameObject.AddComponent<JuiceMiniLogic>();
                jml.Initialize(fd);
                miniLogics.Add(jml);
            }
			// Nuts
			if (fd.nuts != null && 0 < fd.nuts.max) {
                NutsMiniLogic nml = gameObject.AddComponent<NutsMiniLogic>();
                nml.Initialize(fd);
                miniLogics.Add(nml);
            }
			// FruitBoxPuzzle
			if (HasChipBox(fd)) {
				ChipBoxMiniLogic cbml = gameObject.AddComponent<ChipBoxMiniLogic>();
				cbml.Initialize(fd);
				miniLogics.Add(cbml);
			}
			// Litchi
			if (HasLitchi(fd)) {
				LitchiMiniLogic lml = gameObject.AddComponent<LitchiMiniLogic>();
				lml.Initialize(fd);
				miniLogics.Add(lml);
			}
			// StepBomb
			if (fd.stepBomb.items != null && 0 < fd.stepBomb.items.Count) {
				StepBombMiniLogic sbml = gameObject.AddComponent<StepBombMiniLogic>();
				sbml.Initialize(fd);
				miniLogics.Add(sbml);
			}

			// Guards against a balance with neither limit, which would end the level at once.
			if (_movesCount <= 0 && _timeLeft <= 0) {
				_movesCount = 50;
				Debug.Log("<color=red>Incorrect level limits! set to default moves 50</color>");
			}

			// In timer mode moves are set to int.MaxValue so the MovesCount > 0 checks elsewhere
			// never end the session; a move that lowers the counter still differs from
			// _startMovesCount and counts as the first move.
			if (_timerSession) {
				TimeLeft = _timeLeft;
				MovesCount = _startMovesCount = int.MaxValue;
				_timerRoutineRef = StartCoroutine(TimerRoutine());
			} else {
				MovesCount = _startMovesCount = _movesCount;
				_mainRoutineRef = StartCoroutine(MainRoutine());
			}

			// Assigned after the routine starts. That is harmless because the routine's first pass
			// yields while the move count still equals its start value, so ProcessFirstMove cannot
			// use the collector before this line.
			AnalyticsCollector = new Match3LevelAnalyticsCollector(this);

			MonoSingleton<HUDController>.Instance.SetTimeLimitMode(_timerSession);
		}

		bool HasLitchi(Match3Level.FieldData fd)
		{
			foreach (Match3Level.LineData line in fd.lines) {
				foreach (Match3Level.CellData cellData in line.cells) {
					if (cellData.Litchi > 0) {
						return true;
					}
				}
			}

			return false;
		}

        bool HasCoral(Match3Level.FieldData fd)
        {
            foreach (Match3Level.LineData line in fd.lines) {
                foreach (Match3Level.CellData cellData in line.cells) {
                    if (cellData.yogurt > 0) {
                        return true;
                    }
                }
            }

            return false;
        }

		bool HasChipBox(Match3Level.FieldData fd)
		{
			foreach (Match3Level.LineData line in fd.lines) {
				foreach (Match3Level.CellData cellData in line.cells) {
					if (cellData.isFruitBox)
						return true;
				}
			}

			return false;
		}

        bool HasButterfly(Match3Level.FieldData fd)
        {
            foreach (Match3Level.LineData line in fd.lines) {
                foreach (Match3Level.CellData cellData in line.cells) {
                    if (cellData.Butterfly > 0)
                        return true;
                }
            }

            return false;
        }
        
		/// <summary>
		/// Rescans every cell on each call; GetAdditionaExplodeLogic and GetAdditionalMatchLogic
		/// use it to add water handling.
		/// </summary>
		bool HasWater(Match3Level.FieldData fd)
		{
			foreach (Match3Level.LineData line in fd.lines) {
				foreach (Match3Level.CellData cellData in line.cells) {
					if (cellData.water)
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// With no mini-logics the loop does not run and the result is true.
		/// </summary>
		protected virtual bool IsAllMiniLogicsComplete() {
			foreach (var ml in miniLogics) {
				if (!ml.IsComplete) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Restarts only the routine that matches the session type. IsFirstMoveMaked stays set, so
		/// the new routine goes straight to waiting for the limit to run out.
		/// </summary>
		public virtual void SoftRestart() {
			if (_mainRoutineRef != null) {
				StopCoroutine(_mainRoutineRef);
			}
			if (_timerRoutineRef != null) {
				StopCoroutine(_timerRoutineRef);
			}

			if (_timerSession) {
				_timerRoutineRef = StartCoroutine(TimerRoutine());
			} else {
				_mainRoutineRef = StartCoroutine(MainRoutine());
			}
		}

		/// <summary>
		/// Raising the start baseline along with the count keeps the first-move check, which
		/// compares the two, from treating added moves as a player move.
		/// </summary>
		public void AddExtraMoves(int value) {
			_startMovesCount += value;
			MovesCount += value;
		}

		/// <summary>
		/// Zeroes counters and flags and empties the bottle and mini-logics. It leaves
		/// IsFirstMoveMaked, rewards, coin counts and _timerSession as they are.
		/// </summary>
		public virtual void ResetAll() {
			StopAllCoroutines();

			_score = 0;
			_timeLeft = 0;
			_movesCount = 0;
			_eventsCount = 0;
			_failsCount = 0;
			_energy = 0;

			_playing = false;
			_complete = false;
			_failed = false;
			_finished = false;

			_energyBottle.ResetBottleImmediate();

			foreach (var ml in miniLogics) {
				ml.ResetAll();
			}
		}

		/// <summary>
		/// The mini-logics were added as components on this GameObject by Initialize and are
		/// removed along with it.
		/// </summary>
		void OnDestroy() {
			foreach (var ml in miniLogics) {
				Destroy(ml);
			}
		}

		/// <summary>
		/// Does nothing after the first call. Analytics start after 0.2 s and a save after 0.4 s,
		/// so they run after the current move's own handling.
		/// </summary>
		public void ProcessFirstMove() {
			if (IsFirstMoveMaked)
				return;

			IsFirstMoveMaked = true;
			InvokeHelper.Invoke(() => {
				AnalyticsCollector.OnLevelStart();
			}, 0.2f);
			// Uses Unity's object truth test, so a destroyed GameController skips the start notice
			// and the save.
			if (MonoSingleton<GameController>.Instance) {
				MonoSingleton<GameController>.Instance.Match3LevelStarted(true);
				InvokeHelper.Invoke(() => {
					MonoSingleton<StorageController>.Instance.SaveAll(true);
				}, 0.4f);
			}

			EventHelper.SafeCall(OnFirstMoveMaked);
			OnFirstMoveMaked = null;
		}

		#endregion

		#region Virtual methods

		public virtual bool IsItemToCollect(int itemId) {
			return false;
		}

		public virtual bool Collect(CollectItemData data) {
			return false;
		}

		public virtual bool Collect(CollectItemData data, bool isMatch) {
			return false;
		}

		/// <summary>
		/// Coins count only after the level is complete, when they form the finish bonus.
		/// </summary>
		public void CollectCoins(int coinsValue) {
			if (IsComplete)
				CollectedCoinsCount += coinsValue;
		}

        /// <summary>
        /// After completion, energy is shown as flying coins instead. Otherwise chain detection
        /// runs first, so the second and later explosions within one move get 1.5 times the energy,
        /// rounded (4 becomes 6).
        /// </summary>
        public void CollectEnergy(int energy, int coinsValue, Transform chipTransform, bool canCollectEnergy = true)
        {
            if (IsComplete)
            {
                CollectCoinsFromBombs(chipTransform, coinsValue);
                return;
            }

			MonoSingleton<HUDController>.Instance.GetEnergyBar().dalbefenAnim.SetBoosterActionAnim(energy);

			if (canCollectEnergy) {
				CheckForExplosionChain(chipTransform.position);
                StartCoroutine(CollectEnergyFromBombs(chipTransform, _hasExplosionChain ? Mathf.RoundToInt(energy * 1.5f) : energy));
				MonoSingleton<HUDController>.Instance.GetEnergyBar().dalbefenAnim.SetBoosterActionAnim(energy);
			}
        }

		/// <summary>
		/// Explosions are grouped by the MovesCount value at the time they happen. The first one in
		/// a new move resets the chain. Reaching length 2 sets the flag and starts the watcher
		/// routine, once per chain.
		/// </summary>
		void CheckForExplosionChain(Vector3 chipPosition) {
			if (MovesCount != _lastChainMovesCount) {
				_lastChainMovesCount = MovesCount;
				_chainLength = 1;
				_lastExplosionPos = chipPosition;
				_hasExplosionChain = false;
			} else {
				_lastExplosionPos += chipPosition;
				_chainLength++;


				if (_chainLength == 2) {
					_hasExplosionChain = true;
					StartCoroutine( ExplosionChainRoutine( MovesCount ));
				}
			}
		}

		/// <summary>
		/// Polls every 0.055 s. Growth within the same move resets the miss counter, and the
		/// routine ends after four misses in a row, about 0.22 s of quiet. The flag is cleared only
		/// if no new move began, and the popup length is clamped to 0..5.
		/// </summary>
		IEnumerator ExplosionChainRoutine( int movesCount ) {
			int chainPrevLength = _chainLength;
			int checks = 0;
			while (true) {
				yield return new WaitForSeconds( 0.055f );
				if (chainPrevLength < _chainLength && MovesCount == movesCount) {
					chainPrevLength = _chainLength;
					checks = 0;
					continue;
				}
				if (++checks > 3) break;
			}

			if (MovesCount == movesCount) {
				_hasExplosionChain = false;
			}

			OnExplosionChainEnd(Vector3.zero, Mathf.Clamp( chainPrevLength, 0, 5 ));
		}

		public void OnExplosionChainEnd(Vector3 pos, int length) {
			HUDController.Instance.ShowExplosionChainPopup(pos, length);
		}

		/// <summary>
		/// Non-positive scores are ignored; the result is true in every case.
		/// </summary>
		public virtual bool AddScore(int score) {
			if (score > 0)
				_score += score;
			return true;
		}

		public virtual bool CollectionItem(int id) {
			return false;
		}

		public virtual bool CanReplaceItem(int id) {
			return true;
		}

		/// <summary>
		/// Waits for the board to settle, then raises three session counters so nothing can finish
		/// while the rainbow is placed. Both exit paths lower them again and empty the bottle.
		/// </summary>
		protected virtual IEnumerator SpentEnergyRoutine() {
			yield return Utils.WaitFor(()=>MonoSingleton<SessionAssistant>.Instance.CanIFinish(), 0.25f);
			MonoSingleton<SessionAssistant>.Instance.animate++;
			MonoSingleton<SessionAssistant>.Instance.matching++;
			MonoSingleton<SessionAssistant>.Instance.processing++;
			EnergyBar eb = MonoSingleton<HUDController>.Instance.GetEnergyBar();

			AudioAssistant.Shot("CreateRainbow");
			float startWaitTime = Time.time;
			// Measured in the same frame as startWaitTime, so diff is 0 and the wait is 0.2 s.
			float diff = Time.time - startWaitTime;
			if (diff < 0.2f) {
				yield return new WaitForSeconds(0.2f - diff);
			}

			StartCoroutine(eb.PlayRefreshAnim());
			yield return new WaitForSeconds(eb.BornAnimDuration() * 0.75f);

			Vector3 chipBornPos = eb.GetChipBornPos();
			chipBornPos.z = 0;

			// Candidate slots hold no chip or a chip that is not a Bonus, and must not be locked
			// by the session or hold a chip that blocks rainbow reactions.
			Slot slot = FieldAssistant.main.GetRandomSlotToReplaceChip(false,
				s => s.GetChip() == null || (s.GetChip() && s.GetChip().bonus != Chip.BonusType.Bonus),
                true,
                true,
                s=>!MonoSingleton<SessionAssistant>.Instance.IsSlotLocked(s) && (s.GetChip() == null || !s.GetChip().LockRainbowReaction)
			);

			// With no slot, the bar still plays its refresh and shows the rainbow, but no chip is
			// placed and the energy is discarded.
			if (!slot) {
				StartCoroutine(eb.PlayRefreshAnim());
				eb.ShowRainbow();

				MonoSingleton<SessionAssistant>.Instance.animate--;
				MonoSingleton<SessionAssistant>.Instance.matching--;
				MonoSingleton<SessionAssistant>.Instance.processing--;
                _energyBottle.ResetBottle();
                yield break;
			}

			Chip rainbow = FieldAssistant.main.GetNewRainbow(slot.x, slot.y, chipBornPos);
			// The rainbow flies on the Particles layer so it draws above the board, and returns to
			// Default once it sits in its slot.
			float animDuration = MonoSingleton<AnimationAssistant>.Instance.NewRainbowFlyTo(rainbow.transform, slot.transform.position, Utils.Rotate2DVec(Vector3.left * 2, UnityEngine.Random.Range(-30, 30)), 0.9f, 0.9f, SKIP_COLLAPSE_EXIT_TIME, 0.8f);
			rainbow.artRootComponent.SetLayer("Particles");

			yield return new WaitForSeconds(0.3f);
			eb.ShowRainbow();

			// Waits until 0.25 s before the flight ends, then destroys whatever chip now occupies
			// the target slot and puts the rainbow there.
			yield return new WaitForSeconds(animDuration - 0.25f);

			if (slot.GetChip())
				slot.GetChip().DestroyChip();

			slot.SetChip(rainbow);
			rainbow.artRootComponent.SetLayer("Default");

			MonoSingleton<SessionAssistant>.Instance.animate--;
			MonoSingleton<SessionAssistant>.Instance.matching--;
			MonoSingleton<SessionAssistant>.Instance.processing--;
            _energyBottle.ResetBottle();
		}

		public List<IExplodeLogic> GetAdditionaExplodeLogic() {
			List<IExplodeLogic> logicList = new List<IExplodeLogic>();

			if (HasWater(FieldAssistant.main.fieldData))
				logicList.Add(new WaterExplodeLogic());

			return logicList;
		}

		public List<IMatchLogic> GetAdditionalMatchLogic() {
			List<IMatchLogic> logicList = new List<IMatchLogic>();

			if (HasWater(FieldAssistant.main.fieldData))
				logicList.Add(new WaterMatchLogic());

			return logicList;
		}

		/// <summary>
		/// The counter is raised up front and lowered again only when the goods type is not
		/// recognised. For each kind of goods, play resumes only if the matching limit is positive
		/// after adding.
		/// </summary>
		public virtual bool ApplyGoods(Goods goods) {
			_continuePlayCount++;
            if (goods is ExtraBundle) {
                ExtraBundle bundle = goods as ExtraBundle;
                if (bundle.BombsCount > 0)
                    Achievements.Instance.TrackUseBooster(BoosterType.Bomb);
                if (bundle.DynamiteCount > 0)
                    Achievements.Instance.TrackUseBooster(BoosterType.Dynamite);
                if (bundle.WarheadsCount > 0)
                    Achievements.Instance.TrackUseBooster(BoosterType.Warhead);
                if (bundle.LightningCount > 0)
                    Achievements.Instance.TrackUseBooster(BoosterType.Lightning);
                if (bundle.HammerCount > 0)
                    Achievements.Instance.TrackUseBooster(BoosterType.Lightning);

				// ReplaceRandomChipToPowerup or ReplaceRandomChipToRainbow is called once per item
				// in the bundle.
				for(int i = 0; i < bundle.BombsCount; i++)
					FieldAssistant.main.ReplaceRandomChipToPowerup(2);

				for (int i = 0; i < bundle.DynamiteCount; i++)
					FieldAssistant.main.ReplaceRandomChipToPowerup(3);

				for (int i = 0; i < bundle.WarheadsCount; i++)
					FieldAssistant.main.ReplaceRandomChipToPowerup(3);

				for (int i = 0; i < bundle.LightningCount; i++)
					FieldAssistant.main.ReplaceRandomChipToRainbow();

                if (bundle.HammerCount > 0)
					MonoSingleton<GameController>.Instance.AddBooster(BoosterType.Hammer, bundle.HammerCount);

                MonoSingleton<HUDController>.Instance.hammerButton.Refresh();

				// A bundle adds time in a timer session and moves otherwise; OnBuyExtraMoves
				// receives 0 and the new move count.
				if (_timerSession) {
					TimeLeft += bundle.TimeAdd;
					if (TimeLeft > 0)
						MonoSingleton<SessionAssistant>.Instance.ContinueSession();
				} else {
					MovesCount += bundle.MovesCount;
					if (OnBuyExtraMoves != null)
						OnBuyExtraMoves(0, MovesCount);
                    
					if (0 < MovesCount)
						MonoSingleton<SessionAssistant>.Instance.ContinueSession();
				}
				return true;
			} else if (goods is ExtraTime) {
				TimeLeft += (goods as ExtraTime).Count;
				if (TimeLeft > 0)
					MonoSingleton<SessionAssistant>.Instance.ContinueSession();
				return true;
			} else if (goods is ExtraMoves) {
				MovesCount += (goods as ExtraMoves).Count;
				// Also requires that the session's logic has not already finished, so moves bought
				// during a finish do not resume play.
				if (0 < MovesCount && !MonoSingleton<SessionAssistant>.Instance.logic.IsFinished)
					MonoSingleton<SessionAssistant>.Instance.ContinueSession();
				return true;
			}
			_continuePlayCount--;
			return false;
		}


		/// <summary>
		/// Invoked by ApplyGoods with 0 and the new MovesCount after a bundle adds moves.
		/// </summary>
		public System.Action<int,int> OnBuyExtraMoves;
		#endregion
		#region Routines
		/// <summary>
		/// The first move is detected when the move count first differs from its start value;
		/// ProcessFirstMove then sets the flag and the loop ends without yielding. If the level is
		/// complete when moves run out, this routine ends quietly and the finish routines take
		/// over.
		/// </summary>
		protected virtual IEnumerator MainRoutine() {
			// Wait for first move
			while (!IsFirstMoveMaked) {
				if (_movesCount == _startMovesCount) {
					yield return null;
					continue;
				}

				ProcessFirstMove();
			}
			// Wait for all moves without completing level objective
			while (MovesCount > 0) {
				yield return null;
			}

			// Input is locked before waiting so no move can start while the board settles; the
			// outcome is read only after that.
			ControlAssistant.LockInput();
			yield return StartCoroutine(Utils.WaitFor(() => MonoSingleton<SessionAssistant>.Instance.CanIFinish(), 0.5f));
			if (!IsComplete) {
				MovesCount = 0;
				_failsCount++;
				_mainRoutineRef = null;
				StartCoroutine(NoMovesRoutine());
			}
		}
		/// <summary>
		/// The clock does not run until the first move. It then loses 0.1 per 0.1 s tick until it
		/// reaches zero or below, and ends the same way as MainRoutine.
		/// </summary>
		protected virtual IEnumerator TimerRoutine() {
			// Wait for first move
			while (!IsFirstMoveMaked) {
				if (_movesCount == _startMovesCount) {
					yield return null;
					continue;
				}

				ProcessFirstMove();
			}
			var wait_100 = new WaitForSeconds(0.1f);
			// Wait for all time without completing level objective
			while (TimeLeft > 0) {
				yield return wait_100; // decrease timer on 100 ms every 100 ms
				TimeLeft -= 0.1f;
			}

			ControlAssistant.LockInput();
			yield return StartCoroutine(Utils.WaitFor(() => MonoSingleton<SessionAssistant>.Instance.CanIFinish(), 0.5f));
			if (!IsComplete) {
				_timeLeft = 0;
				_failsCount++;
				_timerRoutineRef = null;
				StartCoroutine(NoTimeRoutine());
			}
		}

		/// <summary>
		/// One flying coin is spawned per coin value. Each coin's particle trail is detached to the
		/// progress panel when it lands so it can fade over 2 s, and its arrival adds one to
		/// ViewCoinsCount.
		/// </summary>
		void CollectCoinsFromBombs(Transform trans, int coinsCount)
		{
			if (trans == null)
				return;

			var slotPos = HUDController.Instance.GetCollectPanelSlotPos((int)MatchElementType.Coin);
            float scaleFactor = 1.2f;
			if (slotPos != null) {
				for (int i = 0; i < coinsCount; i++) {
					FlyingClonedItem coin = ContentAssistant.main.GetItem<FlyingClonedItem>("FlyCoin");
					coin.transform.position = trans.position;
					coin.transform.localScale = Vector3.one * 0.2f;

					Vector3 ofs = Utils.Rotate2DVec(Vector3.down, UnityEngine.Random.Range(0, 360));
					float time = coin.MoveToPoint(coin.transform, slotPos.Value, Utils.Rotate2DVec(Vector3.down, UnityEngine.Random.Range(0, 360)) * 2);

					var ps = coin.GetComponentInChildren<ParticleSystem>();
					MonoSingleton<AnimationAssistant>.Instance.ScaleItem(ps, scaleFactor, time);

					InvokeHelper.Invoke<ParticleSystem>(DetachDestroyParticleSystem, ps, time);
					Destroy(coin, time + 0.1f);

					StartCoroutine(AddCollectSlotValue(coin.gameObject, (int)MatchElementType.Coin, time + 0.1f));
				}
			}
		}

        /// <summary>
        /// The processing counter is held only while the effect is spawned. The liquid is added at
        /// once, before the 2D flight ends; the effect object is destroyed after the flight.
        /// </summary>
        IEnumerator CollectEnergyFromBombs(Transform trans, int energy ) {
            if (trans == null) yield break;

			MonoSingleton<SessionAssistant>.Instance.processing++;

			var slotPos = MonoSingleton<HUDController>.Instance.GetEnergyBar().flyEnergyTarget.position;
            
            FlyingClonedItem flyEnergy = ContentAssistant.main.GetItem<FlyingClonedItem>("Colba_Line_Light_Effect");
            flyEnergy.transform.position = new Vector3(trans.position.x, trans.position.y, slotPos.z);
            flyEnergy.transform.localScale = Vector3.one * 0.2f;

            float flyDuration = flyEnergy.MoveToPoint(flyEnergy.transform, slotPos, Utils.Rotate2DVec(Vector3.down, UnityEngine.Random.Range(0, 360)) * 2, 0f, 0.2f, 0.5f, 0.9f, true, 16f);

			MonoSingleton<SessionAssistant>.Instance.processing--;

			_energyBottle.AddLiquid(energy);

			yield return new WaitForSeconds(flyDuration);
            try {
				Destroy(flyEnergy.gameObject);
            } catch (Exception e) {
                Debug.LogError(string.Format("(!!!)TRY DESTROY PARTICLE OBJECT(!!!) {0} {1}", e.Message, e.Data));
            }
		}

		/// <summary>
		/// The HUD shows the fill fraction: 15 of 20 gives 0.75.
		/// </summary>
		void OnEnergyBottleLiquidChange(EnergyBottle bottle)
		{
			HUDController.SetScore(bottle.Liquid / bottle.MaxLiquid);
		}

		void OnEnergyBottleFill(EnergyBottle bottle)
		{
			AudioAssistant.Shot("FlaskFill");
			StartCoroutine(SpentEnergyRoutine());
        }

		/// <summary>
		/// The bottle's filling animation is bracketed by the processing counter so the session
		/// cannot finish mid-fill.
		/// </summary>
		void OnEnergyBottleFillingStart(EnergyBottle bottle)
		{
			MonoSingleton<SessionAssistant>.Instance.processing++;
		}

		void OnEnergyBottleFillingFinish(EnergyBottle bottle)
		{
			MonoSingleton<SessionAssistant>.Instance.processing--;
		}

        /// <summary>
        /// Emission stops so the trail fades, and the object is destroyed after 2 s.
        /// </summary>
        void DetachDestroyParticleSystem(ParticleSystem system) {
            if (system == null) return;

            system.transform.parent = HUDController.Instance.ProgressPanelTrans.transform;
            system.transform.localScale = new Vector3(1.2f, 1.0f, 1.2f);
            var em = system.emission;
            em.enabled = false;
            Destroy(system.gameObject, 2f);
        }

		void StopEmission(ParticleSystem system)
		{
			var em = system.emission;
			em.enabled = false;
		}

		/// <summary>
		/// Runs after the coin's flight time; each arrival shows the next count, so the HUD climbs
		/// one coin at a time.
		/// </summary>
		IEnumerator AddCollectSlotValue(GameObject go, int slotId, float delay)
		{
			yield return new WaitForSeconds(delay);
			AudioAssistant.Shot("CoinsAdd");
			HUDController.Instance.SetCollectPanelSlotData(slotId, ++ViewCoinsCount);
			Destroy(go);
		}

		/// <summary>
		/// Stops every coroutine, including a running FinishLevelRoutine and its conversion, and
		/// pays one coin per remaining move: 7 moves and 120 coins give 127. The restarted finish
		/// then skips to the exit because skipCollapse is set.
		/// </summary>
		public void SkipCollapseProcessAndFinish() {
			StopAllCoroutines();
			skipCollapse = true;
			CollectedCoinsCount += MovesCount;
			HUDController.Instance.SetCollectPanelSlotData((int)MatchElementType.Coin, CollectedCoinsCount);
			StartCoroutine(FinishLevelRoutine());
		}

		/// <summary>
		/// Overwrites CollectedCoinsCount with the base, so it must run before coins on the board
		/// are added.
		/// </summary>
		protected void SetBaseCoinsReward() {
			Match3Level.LevelReward coinsReward = rewards.Find(x => x.type == SoftCurrencyType.Coins);
			coinBaseReward = coinsReward != null ? coinsReward.count : 0;
			CollectedCoinsCount = coinBaseReward;
		}

		/// <summary>
		/// Adds the coin value of each bomb or swap rocket that is not already exploding or
		/// activated, and of each rainbow not being destroyed. Only chips that pass the FindBombs
		/// and FindRainbows filters are counted.
		/// </summary>
		protected void CountCurrentlyAvailableCoins() {
			List<Chip> bombs = FindBombs();
			List<Chip> rainbows = FindRainbows();
			Bomb b = new Bomb();
			SwapRocket r = new SwapRocket();
			foreach (var bonus in bombs) {
				if (bonus.powerup.Equals(Chip.PowerupType.Bomb)) {
					b = bonus as Bomb;
					if (!b.IsDestroing)
						CollectedCoinsCount += b.CoinsValue;
				} else if (bonus.powerup.Equals(Chip.PowerupType.SwapRocket)) {
					r = bonus as SwapRocket;
					if (!r.Activated)
						CollectedCoinsCount += r.CoinsValue;
				}
			}
			foreach (var rnbw in rainbows) {
				Rainbow chip = rnbw.GetComponent<Rainbow>();
				if (chip != null && !chip.GetChip().IsDestroing) {
					CollectedCoinsCount += chip.coinsValue;
				}
			}
		}

		/// <summary>
		/// Waits for the board to settle, pauses the session, hides the field, then opens the
		/// out-of-moves window.
		/// </summary>
		protected virtual IEnumerator NoMovesRoutine() {
			yield return StartCoroutine(Utils.WaitFor(() => MonoSingleton<SessionAssistant>.Instance.CanIWait(), 0.5f));
			MonoSingleton<SessionAssistant>.Instance.PauseSession();
			yield return StartCoroutine(FieldCamera.Instance.HideFieldRoutine());
			var window = UIMainController.Instance.GetWindow("OutOfMoves");
			window.OpenWindow();
		}

		protected virtual IEnumerator NoTimeRoutine() {
			yield return StartCoroutine(Utils.WaitFor(() => MonoSingleton<SessionAssistant>.Instance.CanIWait(), 0.5f));
			MonoSingleton<SessionAssistant>.Instance.PauseSession();
			yield return StartCoroutine(FieldCamera.Instance.HideFieldRoutine());
			var window = UIMainController.Instance.GetWindow("TimeUp");
			window.OpenWindow();
		}

		/// <summary>
		/// Order matters: the move count is cached for analytics before any conversion, the base
		/// coins are set before board coins are added, and listeners adjust rewards before
		/// GameController receives them.
		/// </summary>
		protected void OnLevelCompleted()
        {
			AnalyticsCollector.CacheMovesCount();
			HUDController.Instance.currencyController.UnsubscribeCurrencyChanged();
            HUDController.Instance.UnsubscribeIsInfiniteLivesChange();
			finishRoutines.Clear();
            ApplyAdditionalReward();
            SetBaseCoinsReward();
            CountCurrentlyAvailableCoins();

            // Send and calculate rewards by special tasks before start convert
            Core.EventSystem.EventManager.Notify<IMatch3TaskLogic>(x => { x.SendRewardsBeforeConvert(rewards); });

            MonoSingleton<GameController>.Instance.CompleteMatch3Level(rewards);  // give player only Soft Currencies
        }

        void ApplyAdditionalReward()
        {
            if (LevelLoadController.Match3Type.Equals(Match3Type.Training))
				Training.TrainingController.Instance.ApplyTrainingAdditionalReward();
		}

        /// <summary>
        /// Hides the HUD, turns off matching and returns how long the caller should wait before
        /// hiding the field.
        /// </summary>
        float SkipCollapseFinish()
        {
			HUDController.Instance.HideHUD();
			MonoSingleton<SessionAssistant>.Instance.disableMatchProcess = true;
			return SKIP_COLLAPSE_EXIT_TIME;
		}

        /// <summary>
        /// Marks the level finished and leaves at once if it already was, unless a skip restarted
        /// it. The conversion block runs only when not skipping; the tail hides the field, ends the
        /// session and runs the listeners' finish routines one after another.
        /// </summary>
        protected IEnumerator FinishLevelRoutine()
        {
			if (!skipCollapse) {
				if (_finished)
					yield break;
                _finished = !_finished;
				
				if (MonoSingleton<SessionAssistant>.Instance.fue != null) {
					Destroy(MonoSingleton<SessionAssistant>.Instance.fue);
                }

                if (__debugMode)
					yield break;

				ControlAssistant.LockInput();
				HUDController.Instance.HiddenLockBoosterButton(true);
				if (MonoSingleton<GameController>.HasInstance) {
					MonoSingleton<GameController>.Instance.Match3LevelStarted(false);
				}

                ViewCoinsCount = coinBaseReward;
				HUDController.Instance.ResetProgress();
				HUDController.Instance.AddSlotToCollectPanel((int)MatchElementType.Coin);
				HUDController.Instance.SetCollectPanelSlotData((int)MatchElementType.Coin, ViewCoinsCount);
				// Waits for pending matches and animations before stopping the limit routine, so
				// the final cascade is not cut off.
				yield return new WaitUntil(() => MonoSingleton<SessionAssistant>.Instance.CanIFinish());

				_movesCountBeforeConvert = MovesCount;

				if (_timerSession) {
					StopCoroutine(_timerRoutineRef);
					_timerRoutineRef = null;
					yield return ConvertLeftTimeToPowerups();
				} else {
					StopCoroutine(_mainRoutineRef);
					_mainRoutineRef = null;

					// In moves mode the conversion waits until the complete text is shown and its
					// animation ends; the skip button appears only then.
					UILevelCompleteText completeText = HUDController.Instance.ShowLevelCompleteTextPopup();
					yield return new WaitUntil(() => completeText.gameObject.activeInHierarchy);
					while (completeText.IsAnimationPlaying())
						yield return null;
                    HUDController.Instance.ShowSkipFinishButton();
					yield return ConvertLastMovesToPowerups();
				}
				yield return Utils.WaitFor(() => MonoSingleton<SessionAssistant>.Instance.CanIWait(), 1);
			}
			if (skipCollapse) {
				yield return new WaitForSeconds(SkipCollapseFinish());
            }
            yield return FieldCamera.Instance.HideFieldRoutine();
			FieldCamera.Instance.HideField();

            MonoSingleton<SessionAssistant>.Instance.EndSession();

            // Calculate rewards by special tasks after finish
            Core.EventSystem.EventManager.Notify<IMatch3TaskLogic>(x => { x.CalculateRewardsAfterFinish(rewards); });

            // Send and calculate rewards by special tasks after start convert 
            Core.EventSystem.EventManager.Notify<IMatch3TaskLogic>(x => { x.SendRewardsAfterConvert(rewards); });
            Core.EventSystem.EventManager.Notify<IMatch3TaskLogic>(x => { finishRoutines.Add(x.FinishLevelRoutine()); }); // Collect routines

            for (int i = 0; i < finishRoutines.Count; i++) // Run all routines
				yield return StartCoroutine(finishRoutines[i]);
		}

        /// <summary>
        /// Calls OnLevelCompleted itself and sets _finished, which also blocks a later
        /// FinishLevelRoutine. Leftover time is converted, but in moves mode leftover moves are
        /// not; it then plays the win sound and runs the same listener steps as FinishLevelRoutine.
        /// </summary>
        public IEnumerator ForceFinishLevel() {
			if (_finished)
				yield break;
			// Cache level data
			OnLevelCompleted();
            _finished = true;

            if (MonoSingleton<SessionAssistant>.Instance.fue != null) {
                Destroy(MonoSingleton<SessionAssistant>.Instance.fue);
            }

            ControlAssistant.LockInput();

			if (MonoSingleton<GameController>.HasInstance) {
				MonoSingleton<GameController>.Instance.Match3LevelStarted(false);
			}
			if (MonoSingleton<StorageController>.HasInstance) {
				MonoSingleton<StorageController>.Instance.SaveAll(true);
			}

            ViewCoinsCount = coinBaseReward;
            HUDController.Instance.ResetProgress();
            HUDController.Instance.AddSlotToCollectPanel((int)MatchElementType.Coin);
            HUDController.Instance.SetCollectPanelSlotData((int)MatchElementType.Coin, ViewCoinsCount);

            UILevelCompleteText completeText = HUDController.Instance.ShowLevelCompleteTextPopup();
            yield return new WaitUntil(() => completeText.gameObject.activeInHierarchy);
            while (completeText.IsAnimationPlaying())
                yield return null;
            

            yield return new WaitUntil(() => MonoSingleton<SessionAssistant>.Instance.CanIFinish());
			if (_timerSession) {
				StopCoroutine(_timerRoutineRef);
				_timerRoutineRef = null;
				yield return StartCoroutine(ConvertLeftTimeToPowerups());
			} else {
				StopCoroutine(_mainRoutineRef);
				_mainRoutineRef = null;
			}
			yield return StartCoroutine(Utils.WaitFor(() => MonoSingleton<SessionAssistant>.Instance.CanIWait(), 1f));

			yield return StartCoroutine(FieldCamera.Instance.HideFieldRoutine());
			AudioAssistant.ShotWithFadeMusic("YouWin", 0.5f, 0.5f, 0);
			AudioAssistant.main.PlayMusic("Menu");

			FieldCamera.Instance.HideField();

			// Calculate rewards by special tasks after finish
			Core.EventSystem.EventManager.Notify<IMatch3TaskLogic>(x => { x.CalculateRewardsAfterFinish(rewards); });

			// Send and calculate rewards by special tasks after start convert 
			Core.EventSystem.EventManager.Notify<IMatch3TaskLogic>(x => { x.SendRewardsAfterConvert(rewards); });
			Core.EventSystem.EventManager.Notify<IMatch3TaskLogic>(x => { finishRoutines.Add(x.FinishLevelRoutine()); }); // Collect routines

			for (int i = 0; i < finishRoutines.Count; i++) // Run all routines
				yield return StartCoroutine(finishRoutines[i]);
		}

		/// <summary>
		/// Detonates existing powerups first, then spends moves in batches of at most 15. Each move
		/// puts a powerup in a random slot, with a 10% chance of radius 1, and each batch is
		/// detonated after 0.5 s: 20 moves make a batch of 15, then a batch of 5. It ends by
		/// detonating until none remain.
		/// </summary>
		protected virtual IEnumerator ConvertLastMovesToPowerups() {
			yield return CollapseAllPowerups();
			int count = 0;
            var bombSpawnDelay = new WaitForSeconds(0.5f);
			while (0 < MovesCount) {
                count = Mathf.Min(MovesCount, 15);
                while (0 < count) {
                    count--;
					MovesCount -= 1;
					Slot slot = FieldAssistant.main.GetRandomSlotToReplaceChip();
					if (slot) {
						GameObject eff = ContentAssistant.main.GetItem("Bomb_Appear");
						AudioAssistant.Shot("CreateBomb");
						eff.transform.position = slot.transform.position;
						int powerupRadius = UnityEngine.Random.value < 0.1f ? 1 : 0;
						yield return AddPowerupWithDelay(slot.x, slot.y, powerupRadius, 0.1f);
					}
                }
                yield return bombSpawnDelay;
                yield return CollapseAllPowerups();
			}
			while (HavePowerups()) {
				yield return CollapseAllPowerups();
			}
		}

		/// <summary>
		/// Time is cut to whole seconds and each powerup costs 5 s, at most 15 per batch. Example:
		/// 23.7 becomes 23, which gives ceil(4.6) = 5 powerups: 18, 13, 8, 3, then 0. Spawns are
		/// not awaited; they are paced 0.1 s apart, and each batch is detonated 0.6 s later.
		/// </summary>
		protected virtual IEnumerator ConvertLeftTimeToPowerups() {
			yield return CollapseAllPowerups();
			int count = 0;
			var wait_100 = new WaitForSeconds(0.1f);
			TimeLeft = (int)TimeLeft;
			while (TimeLeft > 0) {
				count = Mathf.Min(Mathf.CeilToInt(TimeLeft / 5f), 15);
				while (count > 0) {
					count--;
					TimeLeft = Mathf.Max(0, TimeLeft - 5);
					if (TimeLeft < 1) TimeLeft = 0;
					Slot slot = FieldAssistant.main.GetRandomSlotToReplaceChip();
					GameObject eff = ContentAssistant.main.GetItem("Bomb_Appear");
					if (slot) {
						eff.transform.position = slot.transform.position;
						int powerupRadius = UnityEngine.Random.value < 0.1f ? 1 : 0;
                        StartCoroutine(AddPowerupWithDelay(slot.x, slot.y, powerupRadius, 0.1f));
					}
					yield return wait_100;
				}
				yield return new WaitForSeconds(0.6f);
				yield return CollapseAllPowerups();
			}
		}

		protected virtual IEnumerator AddPowerupWithDelay(int x, int y, int radius ,float delay) {
			yield return new WaitForSeconds(delay);
			FieldAssistant.main.AddPowerup(x, y, radius);
        }

		/// <summary>
		/// While any rainbow qualifies, one at a time is destroyed with prevSlot taken from a
		/// random slot. With none left, bombs and rockets are shuffled and destroyed 0.1 s apart.
		/// After each pass it rescans, since explosions can create new powerups.
		/// </summary>
		protected virtual IEnumerator CollapseAllPowerups() {
			yield return Utils.WaitFor(() => MonoSingleton<SessionAssistant>.Instance.CanIWait(), 0.1f);
			List<Chip> rainbows = FindRainbows();
			bool hasRainbows = 0 < rainbows.Count;
			if (!hasRainbows) {
				rainbows = FindBombs();
			}
			while (0 < rainbows.Count) {
                MonoSingleton<SessionAssistant>.Instance.EventCount++;
				if (hasRainbows) {
					Chip rainbow = rainbows[UnityEngine.Random.Range(0, rainbows.Count - 1)];
					if (rainbow.parentSlot != null) {
						Slot randSlot = FieldAssistant.main.GetRandomSlotToReplaceChip();
						rainbow.prevSlot = FieldAssistant.main.allSlotsForChip.Find(x => x.slot == randSlot);
						rainbow.LockDestroy = false;
						rainbow.DestroyChip(false, true);
					}
				} else {
					rainbows.Sort(delegate (Chip a, Chip b) { return UnityEngine.Random.value > 0.5f ? 0 : 1; });
					for (int i = 0; i < rainbows.Count; i++) {
						rainbows[i].DestroyChip(false, true);
						yield return new WaitForSeconds(0.1f);
					}
				}
				yield return Utils.WaitFor(() => MonoSingleton<SessionAssistant>.Instance.CanIWait(), 0.1f);

				rainbows = FindRainbows();
				hasRainbows = 0 < rainbows.Count;
				if (!hasRainbows) {
					rainbows = FindBombs();
				}
			}
		}
        #endregion

        #region Utils
        /// <summary>
        /// Collects bombs and swap rockets from the field cache that sit in a slot with no swap
        /// lock, no block and no ability pending.
        /// </summary>
        List<Chip> FindBombs() {
			List<Chip> bombs = new List<Chip>();
			if (FieldAssistant.main.HasCachedItems(typeof(Bomb))) {
				foreach (MonoBehaviour mb in FieldAssistant.main.GetCachedItems(typeof(Bomb))) {
					Bomb bomb = mb as Bomb;
					if (bomb.parentSlot != null) {
						Slot slot = bomb.parentSlot.slot;
						if (!slot.LockSwap && slot.GetBlock() == null && bomb.GetAbility().Length <= 0)
							bombs.Add(bomb);
					}
				}
			}
			if (FieldAssistant.main.HasCachedItems(typeof(SwapRocket))) {
				foreach (MonoBehaviour mb in FieldAssistant.main.GetCachedItems(typeof(SwapRocket))) {
					SwapRocket sr = mb as SwapRocket;
					if (sr.parentSlot != null) {
						Slot slot = sr.parentSlot.slot;
						if (!slot.LockSwap && slot.GetBlock() == null && sr.GetAbility().Length <= 0)
							bombs.Add(sr);
					}
				}
			}
			return bombs;
		}

		/// <summary>
		/// Same filter as FindBombs, applied to the chip behind each cached Rainbow.
		/// </summary>
		List<Chip> FindRainbows() {
			List<Chip> rainbows = new List<Chip>();
			if (FieldAssistant.main.HasCachedItems(typeof(Rainbow))) {
				foreach (MonoBehaviour mb in FieldAssistant.main.GetCachedItems(typeof(Rainbow))) {
					Chip chip = (mb as Rainbow).GetChip();
					if (chip.parentSlot != null) {
						Slot slot = chip.parentSlot.slot;
						if (!slot.LockSwap && slot.GetBlock() == null && chip.GetAbility().Length <= 0)
							rainbows.Add(chip);
					}
				}
			}
			return rainbows;
		}

		/// <summary>
		/// Used to keep detonating after leftover moves run out, until the board has no qualifying
		/// powerups.
		/// </summary>
		bool HavePowerups() {
			return 0 < FindBombs().Count || 0 < FindRainbows().Count;
		}
		#endregion
	}
}

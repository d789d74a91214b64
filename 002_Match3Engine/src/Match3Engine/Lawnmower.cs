/*
 * A lawnmower chip that fills a bottle as the player collects a target colour. Once the bottle is
 * full it drives in a straight line exploding every slot it passes, then blasts an area around
 * where it stopped and destroys itself. Initialize reads the cell data, sets the sprites for the
 * direction and colour, builds the final explosion and subscribes CreateTask to session start. On
 * collect levels CreateTask registers a collection task whose updates fill the bottle and whose
 * completion calls Activate. Activate starts DestroyLine, which keeps the session's animate and
 * matching counters raised for the whole run, and OnDestroy removes the cache entry, the session
 * subscription and the task.
 */
using Match3Engine.Core.EventSystem;
using Match3Engine.LawnmowerBuilder;
using System.Collections;
using UnityEngine;
using Match3Engine.Explosions;
using Match3Engine.ObjectPool;

namespace Match3Engine
{
    public class Lawnmower : Chip, ILineExploder
    {
        [SerializeField]
        private LawnmowerBottle _bottle;
        [SerializeField]
        private LawnmowerBlade _blade;
        [SerializeField]
        private SpriteComponent _body;
        [SerializeField]
        LawnmowerResources _bodyResource;
        private bool _activated;
        private int _bottleCount;
        private int _targetColor;
        private float _moveSpeed;
        private int _activateCount;
        private MoveDirection _moveDirection;
        private int _destroyExplosionRadius;
        private TargetHiddenTask _activateTask = null;
        private IExplosionInstruction _explosion;
        private bool plague;
        Slot targetSlot;
        /// <summary>
        /// Negative values are ignored, and any other value refreshes the bottle fill.
        /// </summary>
        public int BottleCount
        {
            get { return _bottleCount; }
            set
            {
                if (value >= 0)
                {
                    _bottleCount = value;
                    UpdateBottle();
                }
            }
        }

        /// <summary>
        /// Holds the mower's own slot from Activate on, is cleared during the start-up pause, and
        /// then names the slot being driven into.
        /// </summary>
        public Slot TargetSlot => targetSlot;
        public bool Plague { get => plague; set => plague = value; }

        protected override void Awake()
        {
            base.Awake();
            _activated = false;
            _bottleCount = 0;
            FieldAssistant.main.CacheItem(this);
        }

        protected override void OnDestroy()
        {
            FieldAssistant.main.RemoveCachedItem(this);
            if(MonoSingleton<SessionAssistant>.HasInstance)
                MonoSingleton<SessionAssistant>.Instance.OnSessionStart -= CreateTask;
            if (_activateTask != null)
            {
                _activateTask.Dispose();
                _activateTask = null;
            }
        }

        public void Initialize(Match3Level.CellData cellData)
        {
            _targetColor = cellData.lawnmowerTargetColor;
            _activateCount = cellData.lawnmowerBottleCount;
            // A speed of 0 in the level data falls back to 4 world units per second.
            _moveSpeed = cellData.lawnmowerSpeed != 0 ? cellData.lawnmowerSpeed : 4;
            _destroyExplosionRadius = cellData.destroyExplosionRadius;
            _moveDirection = (MoveDirection)cellData.lawnmowerDirection;
            Sprite bodyToSet = _bodyResource.GetBody(_moveDirection, _targetColor);
            _body.SetSprite(bodyToSet);
            _body.SetDirection(_moveDirection);
            Sprite bottleLiquidToSet = _bodyResource.GetLiquid(_moveDirection, _targetColor);
            _bottle.GetLiquid().SetSprite(bottleLiquidToSet);
            ((SpriteComponent)_bottle.GetLiquid()).SetDirection(_moveDirection);
            // BottleCount is 0 here after Awake, so the bottle starts empty.
            _bottle.GetLiquid().SetFilled(BottleCount);
            _bottle.GetLiquid().SetFlip(_moveDirection == MoveDirection.Up);
            Sprite bottleGlassToSet = _bodyResource.GetGlass(_moveDirection);
            _bottle.GetGlass().SetSprite(bottleGlassToSet);
            _bottle.GetGlass().SetDirection(_moveDirection);
            Sprite bladeSpriteToSet = _bodyResource.GetBlade(_moveDirection);
            _blade.GetBlade().SetSprite(bladeSpriteToSet);
            _blade.GetBlade().SetDirection(_moveDirection);
            Sprite bladeOverSpritedToSet = _bodyResource.GetBladeOver(_moveDirection);
            _blade.GetBladeOver().SetSprite(bladeOverSpritedToSet);
            _blade.GetBladeOver().SetDirection(_moveDirection);
            Sprite bladeRivetSpriteToSet = _bodyResource.GetRivet(_moveDirection, _targetColor);
            _blade.GetRivet().SetSprite(bladeRivetSpriteToSet);
            _blade.GetRivet().SetDirection(_moveDirection);
            _bottle.Show();
            _blade.Hide();
            // The map, impulse map and radius of the closing explosion all come from
            // destroyExplosionRadius.
            _explosion = new MapExplosionInstruction(Constants.GetExplosionMap(_destroyExplosionRadius),
                        Constants.GetImpulseMap(_destroyExplosionRadius), _destroyExplosionRadius);
            MonoSingleton<SessionAssistant>.Instance.OnSessionStart += CreateTask;
        }

        public void Activate()
        {
            // Fires once: it needs at least _activateCount bottles and no earlier activation.
            if (_activateCount <= BottleCount && !_activated)
            {
                _activated = !_activated;
                destroing = _activated;
                targetSlot = parentSlot.slot;
                // The explode logic is told about this line exploder before the mower starts
                // moving.
                EventManager.Notify<IExplodeLogic>(x => x.SetupLineExplodeLogic(this));
                StartCoroutine(DestroyLine());
            }
        }

        protected override bool DoClick(global::Core.InputModule.Handlers.IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
            return true;
        }

        protected override bool DoExplode()
        {
            return true;
        }

        void CreateTask()
        {
            // Unsubscribes first, so the task is created on a single session start only.
            MonoSingleton<SessionAssistant>.Instance.OnSessionStart -= CreateTask;
            bool isCollectLevel = MonoSingleton<SessionAssistant>.Instance.logic is CollectLevelLogic;
            if (isCollectLevel)
            {
                // On other level types no task exists, so the bottle never fills through this
                // path.
                _activateTask = new TargetHiddenTask(_targetColor, _activateCount);
                _activateTask.target = gameObject.GetComponent<Transform>();
                _activateTask.OnUpdate += OnTaskUpdate;
                _activateTask.OnComplete += OnTaskComplete;
                (MonoSingleton<SessionAssistant>.Instance.logic as CollectLevelLogic).AddTask(_activateTask);
            }
        }

        void UpdateBottle()
        {
            // Example: 3 collected out of 5 gives a fill of 0.6.
            _bottle.GetLiquid().SetFilled((float)BottleCount / (float)_activateCount);
        }

        void OnTaskComplete(CollectingTask controlTask)
        {
            // Activate runs 0.2 s after the task completes.
            InvokeHelper.Invoke(Activate, 0.2f);
        }

        void OnTaskUpdate(CollectingTask controlTask)
        {
            BottleCount = controlTask.Collected;
        }

        IEnumerator DestroyLine()
        {
            MonoSingleton<SessionAssistant>.Instance.animate++;
            MonoSingleton<SessionAssistant>.Instance.matching++;
            _bottle.Hide();
            _blade.Show();
            targetSlot = null;
            yield return new WaitForSeconds(0.1f);
            // Moves the mower to order 1 on the particle layer before it starts driving.
            artRootComponent.SetOrderLayer(1);
            artRootComponent.SetLayer("Particles");
            Slot currentSlot = parentSlot.slot;
            targetSlot = GetNextSlot(currentSlot, _moveDirection);
            // The mower keeps going while the next slot exists, holds no block, and either has no
            // BlockAbility or has a berry bush; it stops at the board edge or at the first other
            // blocking slot.
            while (targetSlot && (!targetSlot.GetBlock() &&
                (targetSlot.GetAbility<Abilities.BlockAbility>() == null ||
                targetSlot.GetAbility<BerriesBushAbility>() != null)))
            {
                yield return MoveTo(targetSlot.transform.position);
                // Each arrival notifies the explode logic, then the slot under the mower is
                // exploded before the next slot is looked up.
                EventManager.Notify<IExplodeLogic>(x => x.ProcessLineExplodeLogic(this));
                currentSlot = targetSlot;
                targetSlot.ProcessExplode();
                targetSlot = GetNextSlot(targetSlot, _moveDirection);
            }
            // The crush effect is picked from Constants.BombCrushEffects using the explosion
            // radius as the index.
            MonoSingleton<SessionAssistant>.Instance.Pool.Pop(Constants.BombCrushEffects[_destroyExplosionRadius], new AutoPushParticleEffect.Memento()
            {
                position = transform.position,
                rotation = Quaternion.identity
            });
            // The area explosion is centred on the last slot reached, which is the starting slot
            // if the first neighbour already blocked the mower.
            yield return _explosion.Do(currentSlot);
            CollectLawnmower();
            RemoveTask();
            // The counters raised at the start are lowered only after the explosion coroutine
            // finishes.
            MonoSingleton<SessionAssistant>.Instance.matching--;
            MonoSingleton<SessionAssistant>.Instance.animate--;
            Destroy(gameObject);
            yield return null;
        }

        void RemoveTask()
        {
            bool isCollectLevel = MonoSingleton<SessionAssistant>.Instance.logic is CollectLevelLogic;
            if (isCollectLevel)
                (MonoSingleton<SessionAssistant>.Instance.logic as CollectLevelLogic).RemoveTask(_activateTask);
        }

        IEnumerator MoveTo(Vector3 position)
        {
            // MoveTowards never overshoots, so the exact equality check ends the loop; each frame
            // moves at most _moveSpeed times the frame time.
            while (transform.position != position)
            {
                transform.position = Vector3.MoveTowards(transform.position, position, _moveSpeed * Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }
        }

        Slot GetNextSlot(Slot currSlot, MoveDirection dir)
        {
            switch (dir)
            {
                case MoveDirection.Up:
                    return currSlot.topSlot;
                case MoveDirection.Down:
                    return currSlot.bottomSlot;
                case MoveDirection.Left:
                    return currSlot.leftSlot;
                case MoveDirection.Right:
                    return currSlot.rightSlot;
            }
            // Any other direction value yields null, which ends the drive loop at once.
            return null;
        }

        private void CollectLawnmower()
        {
            // Item 29 is reported only while the level goal still needs it.
            if (MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect(29))
            {
                CollectItemData pipe_rodData = new CollectItemData()
                {
                    id = 29,
                    item = transform,
                    bornPos = transform.position,
                    simple = true
                };
                MonoSingleton<SessionAssistant>.Instance.logic.Collect(pipe_rodData);
            }
        }
    }
}

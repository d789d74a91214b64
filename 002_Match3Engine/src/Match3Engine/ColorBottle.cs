/*
 * A bottle block fills with liquid as its target colour is collected, and steps through a list of
 * target colours before it is removed. The fill state lives in a LiquidBottle that this class
 * wraps and forwards to. Its events drive the shader fill value, the session's processing counter,
 * goal collection and the switch to the next colour. On session start, and after each colour
 * switch, a TargetHiddenTask for the current colour and capacity is registered with
 * CollectLevelLogic, and its updates feed newly collected amounts into the bottle. When the last
 * colour empties, the block lowers its level in the field's block grid and destroys itself.
 */
using System.Linq;
using Match3Engine.Builder.Resource;
using Match3Engine.Core.EventSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI.Extensions;

namespace Match3Engine
{
    public class ColorBottle : Block, ILiquidBottle
    {
        [SerializeField] 
        private LiquidBottle bottleImpl;
        [SerializeField]
        public SpriteRenderer luquidRenderer;
        [SerializeField]
        public AnimationCurve luquidScaleCurve;
        [SerializeField]
        public SpriteRenderer topBottleopRenderer;
        [SerializeField]
        public SpriteRenderer labelChip;
        public int[] colorEnumeration;

        private Sprite[] _liquidEnumeration;
        private Sprite[] _liquidTopEnumeration;
        private Sprite[] _liquidTopBottleEnumeration;
        private Sprite[] _liquidLabelBottleEnumeration;
        
        public int TargetColor { get; private set; }
        /// <summary>
        /// These capacity and progress members pass straight through to bottleImpl; ColorBottle
        /// keeps no fill state of its own.
        /// </summary>
        public float ReservedCapacity => bottleImpl.ReservedCapacity;
        public float FillingProgress => bottleImpl.FillingProgress;
        public float FillingProgressLimit => bottleImpl.FillingProgressLimit;
        public float Capacity
        {
            get => bottleImpl.Capacity;
            set => bottleImpl.Capacity = value;
        }
        public bool Filled => bottleImpl.Filled;

        public bool Emptied => bottleImpl.Emptied;
        public bool FullReserve => bottleImpl.FullReserve;
        public bool EmptyReserve => bottleImpl.EmptyReserve;
        public float ProccesSpeed
        {
            get => bottleImpl.ProccesSpeed;
            set => bottleImpl.ProccesSpeed = value;
        }

        /// <summary>
        /// Index into colorEnumeration of the colour currently being filled; it is -1 until
        /// Initialize(data) sets it to 0.
        /// </summary>
        private int _targetColorIndex;
        private TargetHiddenTask _activateTask;

        readonly string _filledParamName = "_Filled"; 
        /// <summary>
        /// maxY and minY bound the liquid sprite's UV v range, measured in Initialize so that
        /// SetFilled can map progress onto it.
        /// </summary>
        private float maxY;
        private float minY;
        private float yDiff;
        private void Awake()
        {
            bottleImpl = bottleImpl ?? GetComponent<LiquidBottle>();
            // -1 marks the absence of a target colour, and ItSameColor treats it as matching
            // nothing.
            _targetColorIndex = -1;
            TargetColor = -1;
            FieldAssistant.main.CacheItem(this);
        }

        private void OnDestroy()
        {
            slot.SetBlock(null);
            slot.gravity = true;
            FieldAssistant.main.RemoveCachedItem(this);
            if (MonoSingleton<SessionAssistant>.HasInstance)
            {
                // Unsubscribing stops CreateTask from running for a destroyed bottle when the
                // session start event fires later.
                MonoSingleton<SessionAssistant>.Instance.OnSessionStart -= CreateTask;
            }

            if (_activateTask != null)
            {
                // The task is disposed and the reference cleared so that no handler keeps using it
                // after the block is gone.
                _activateTask.Dispose();
                _activateTask = null;
            }
            EventManager.Notify<IJellyEventHandler>(n => n.OnChipDestroy(slot));
        }

        public override void Initialize()
        {
            
        }

        public void Initialize(Match3Level.CellData data)
        {
            eventCountBorn = MonoSingleton<SessionAssistant>.Instance.EventCount;
            color = data.fruit;
            // Target colours arrive as comma-separated ids; for example, "3,1" gives [3,1], which
            // fills colour 3 first and then colour 1. A non-numeric entry makes int.Parse throw.
            colorEnumeration = data.bottleTargetColors.Split(',').Select(int.Parse).ToArray();
            Capacity = data.bottleCapacity;

            _targetColorIndex = 0;
            bottleImpl.ProccesSpeed = 5.0f;

            ColorBottleResource res = ResourceManager.GetResource<ColorBottleResource>("Match3/ColorBottleResource", string.Empty);
            _liquidEnumeration = new Sprite[colorEnumeration.Length];
            _liquidTopEnumeration = new Sprite[colorEnumeration.Length];
            _liquidTopBottleEnumeration = new Sprite[colorEnumeration.Length];
            _liquidLabelBottleEnumeration = new Sprite[colorEnumeration.Length];
            
            // Sprites are loaded once for each target colour, so later colour switches only index
            // these arrays.
            for (int i = 0; i < colorEnumeration.Length; i++)
            {
                _liquidEnumeration[i] = res.GetLiquid(colorEnumeration[i]);
                _liquidTopEnumeration[i] = res.GetLiquidTop(colorEnumeration[i]);
                _liquidTopBottleEnumeration[i] = res.GetBottleTop(colorEnumeration[i]);
                _liquidLabelBottleEnumeration[i] = res.GetLabel(colorEnumeration[i]);
            }
            
            SetLiquidSkin(_targetColorIndex);
            SetFilled(0.0f);
            
            bottleImpl.OnFilled += OnFilled;
            bottleImpl.OnProccessingStart += OnProccesingStart;
            bottleImpl.OnProccessingFinish += OnProccesingFinish;
            bottleImpl.OnProccesing += OnProccesing;
            bottleImpl.OnEmptied += OnEmptied;
            // Task creation is deferred to the session start event rather than done here.
            MonoSingleton<SessionAssistant>.Instance.OnSessionStart += CreateTask;
            
            // Records the liquid sprite's UV v range; for example, v from 0.25 to 0.75 gives a
            // yDiff of 0.5.
            var uvs = luquidRenderer.sprite.uv;
            maxY = uvs.Max(uv => uv.y);
            minY = uvs.Min(uv => uv.y);
            yDiff = maxY - minY;
        }

        private void CreateTask()
        {
            // Unsubscribing first means each subscription creates at most one task; OnEmptied also
            // calls this method directly for later colours.
            MonoSingleton<SessionAssistant>.Instance.OnSessionStart -= CreateTask;
            var logic = MonoSingleton<SessionAssistant>.Instance.logic as CollectLevelLogic;
            if (logic != null)
            {
                // Capacity is cast to int, so a capacity of 7.9 asks for 7 items.
                _activateTask = new TargetHiddenTask(TargetColor, (int)Capacity);
                _activateTask.target = gameObject.GetComponent<Transform>();
                _activateTask.OnUpdate += OnTaskUpdate;
                logic.AddTask(_activateTask);
            }
        }

        private void OnTaskUpdate(CollectingTask controlTask)
        {
            // Collected minus FillingProgressLimit is passed on; for example, 5 collected with a
            // limit of 3 calls FillIn(2).
            FillIn(controlTask.Collected - FillingProgressLimit);
        }

        public void ReserveCapacity(float amount)
        {
            bottleImpl.ReserveCapacity(amount);
        }

        public void FillIn(float amount)
        {
            bottleImpl.FillIn(amount);
        }

        public bool ItSameColor(int checkColor)
        {
            // A bottle with no target colour (-1) matches nothing, not even a check for -1.
            return TargetColor != -1 && TargetColor == checkColor;
        }
        
        public override bool ProcessMatchIn()
        {
            return true;
        }

        public override bool ProcessExplodeIn()
        {
            return true;
        }

        public override bool ProcessMatchNear(int nearId)
        {
            return true;
        }

        public int GetColorCounts()
        {
            return colorEnumeration.Length;
        }
        
        private void OnFilled(LiquidBottle bottle)
        {
            // The goal is collected only when the level logic lists colour bottles as an item to
            // collect.
            if (MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect((int) CollectItemType.ColorBottle))
            {
                var data = new CollectItemData
                {
                    id = (int)CollectItemType.ColorBottle,
                    item = transform,
                    bornPos = transform.position,
                    upScale = 2.5f,
                    prefabName = "ColorBottleTask"
                };
				
                MonoSingleton<SessionAssistant>.Instance.logic.Collect(data);
            }
        }
        
        private void OnProccesingStart(LiquidBottle bottle)
        {
            // Start and finish pair an increment with a decrement, so the session's processing
            // counter stays raised only while the bottle is processing.
            MonoSingleton<SessionAssistant>.Instance.processing++;
        }
        
        private void OnProccesingFinish(LiquidBottle bottle)
        {
            MonoSingleton<SessionAssistant>.Instance.processing--;
        }
        
        private void OnProccesing(LiquidBottle bottle)
        {
            // Progress is passed as a fraction of capacity; for example, 3 of 6 gives 0.5.
            SetFilled(bottle.FillingProgress / bottle.Capacity);
        }

        private void RemoveTask()
        {
            var logic = MonoSingleton<SessionAssistant>.Instance.logic as CollectLevelLogic;
            if (logic != null)
            {
                logic.RemoveTask(_activateTask);
            }
        }
        
        private void OnEmptied(LiquidBottle bottle)
        {
            // The pre-increment moves to the next colour; with colours [3,1], the first emptying
            // switches to colour 1 and the second ends the bottle.
            if(++_targetColorIndex < colorEnumeration.Length)
            {
                bottle.ProccesSpeed = 5;
                SetLiquidSkin(_targetColorIndex);
                // The negative of the current reservation is passed to ReserveCapacity before the
                // task for the new colour is created.
                ReserveCapacity(-ReservedCapacity);
                // The old task's handler is removed and the task is replaced, so that the new task
                // tracks the TargetColor just set by SetLiquidSkin.
                _activateTask.OnUpdate -= OnTaskUpdate;
                RemoveTask();
                CreateTask();
            }
            else
            {
                _activateTask.OnUpdate -= OnTaskUpdate;
                RemoveTask();
                // After the last colour, this cell's block level is decremented in the field grid
                // and the object is destroyed; OnDestroy then clears the slot and notifies jelly
                // handlers.
                FieldAssistant.main.field.blocks[slot.x, slot.y] = --level;
                Destroy(gameObject);
            }
        }

        private void SetFilled(float value)
        {
            // Maps the fill fraction onto the UV range; for example, minY 0.25, maxY 0.75 and
            // value 0.5 give 0.5 for the _Filled property.
            float finalY = minY + (yDiff * value);
            luquidRenderer.material.SetFloat(_filledParamName, finalY);
        }

        private void SetLiquidSkin(int index)
        {
            // Switching the skin also changes TargetColor, which new tasks and ItSameColor read.
            TargetColor = colorEnumeration[index];
            luquidRenderer.sprite = _liquidEnumeration[index];
            topBottleopRenderer.sprite = _liquidTopBottleEnumeration[index];
            labelChip.sprite = _liquidLabelBottleEnumeration[index];
        }
    }
}

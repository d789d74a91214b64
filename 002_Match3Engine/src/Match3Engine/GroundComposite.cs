/*
 * A ground chip with hit points that can hold content items. While the session is playing, each
 * hit plays a sound and an effect and lowers power. Once power falls below zero, held content is
 * attacked, or the empty content composite is destroyed, and jelly handlers are told the slot's
 * chip was destroyed. Update redraws the edge border against neighbouring ground chips, throttled
 * by the session change counter and a timer.
 */
using UnityEngine;
using Match3Engine.Core.EventSystem;
using Match3Engine.ObjectPool;

namespace Match3Engine
{
    public class GroundComposite : Chip, IContentComposite
    {
        /// <summary>
        /// One renderer per remaining hit; SetSkin enables indices up to HP-1.
        /// </summary>
        [SerializeField] private SpriteRenderer[] _powerRenderers;
        [SerializeField] private ContentComposite _contentComposite;
        
        [SerializeField] private BorderedTile _border;
        [SerializeField] private float _updateBorderTime = .2f;
        
        private int _power;
        /// <summary>
        /// Last seen SessionAssistant.changes value. The border is recomputed only after this value
        /// changes.
        /// </summary>
        private int _changesTickCounter;
        /// <summary>
        /// Earliest Time.time at which the next border update may run, spaced by _updateBorderTime.
        /// </summary>
        private float _updateTimeCounter;
        
        public int HP => _power;
        public bool Empty => _contentComposite.Empty;

        public void Initialize(int power)
        {
            _power = Mathf.Clamp(power, 0, _powerRenderers.Length);
            chipType = Constants.ChipType.Ground.ToString();

            SetSkin(HP-1);
        }

        /// <summary>
        /// Sets power first, then adds each item to the content composite in enumeration order.
        /// </summary>
        public void Initialize(int power, System.Collections.Generic.IEnumerable<ContentItem> content)
        {
            Initialize(power);
            foreach (var item in content) {
                AddContent(item);
            }
        }

        public void AddContent(ContentItem item) => _contentComposite.AddContent(item);

        public void RemoveContent(ContentItem item) => _contentComposite.RemoveContent(item);

        /// <summary>
        /// Acts as its own parent; SetParent below does nothing.
        /// </summary>
        public IContentComposite GetParent() => this;

        public void SetParent(ContentComposite composite) { }

        public bool Attack()
        {
            // This slot is read up front and passed to jelly handlers when the ground breaks.
            var targetSlot = parentSlot.slot;
            
            if (MonoSingleton<SessionAssistant>.Instance.IsPlaying)
            {
                var result = true;
                AudioAssistant.Shot("HayCrush");
                // The effect name is built from power before this hit decrements it, for example
                // Mud_effect_2 at power 2.
                MonoSingleton<SessionAssistant>.Instance.Pool.Pop($"Mud_effect_{_power}", new AutoPushParticleEffect.Memento
                {
                    position = transform.position, 
                    rotation = Quaternion.identity
                });

                // With power 2, the first hit gives 1 and shows renderer 0. The second gives 0 and
                // hides all renderers. The third gives -1 and breaks the ground.
                if (--_power < 0)
                {
                    if (Empty == false) 
                    {
                        result = _contentComposite.Attack();
                    }
                    else 
                    {
                        Destroy();
                    }
                    EventManager.Notify<IJellyEventHandler>(n => n.OnChipDestroy(targetSlot));
                }
                else
                {
                    SetSkin(HP-1);
                }
                return result;
            }
            // Outside play nothing changes and the hit reports false.
            return false;
        }

        public void UpdateBorder()
        {
            var s = GetSlot();
            if (s != null)
            {
                // Each DirMap direction is flagged true when the neighbour slot is missing or
                // holds no GroundComposite; then the tile recomputes its look.
                foreach (var pair in Utils.DirMap)
                {
                    var (dx, dy) = (pair.Value[0], pair.Value[1]);

                    var dest = FieldAssistant.main.GetSlot( s.x + dx, s.y + dy);
                    var mudChanged = dest == null || 
                                     dest.GetChip() is GroundComposite == false;
                    _border.Env[pair.Key] = mudChanged;
                }
                _border.UpdateState();
            }
        }

        public Slot GetSlot() => parentSlot.slot;

        public void Destroy()
        {
            _contentComposite.Destroy();
            _contentComposite = null;
        }

        protected override void Update()
        {
            base.Update();
            // Skipped while the chip moves. The counter is stored only when an update actually
            // runs, so a change seen during a move is still handled afterwards.
            if (_changesTickCounter != MonoSingleton<SessionAssistant>.Instance.changes
                && _updateTimeCounter <= Time.time
                && move == false)
            {
                _changesTickCounter = MonoSingleton<SessionAssistant>.Instance.changes;
                _updateTimeCounter = Time.time + _updateBorderTime;
                UpdateBorder();
            }
        }

        protected override bool DoMatchNear(int nearId) => Attack();

        protected override bool DoExplode() => Attack();

        void SetSkin(int skin)
        {
            for(var i = 0; i < _powerRenderers.Length; ++i)
            {
                _powerRenderers[i].enabled = i <= skin;
            }
        }
    }
}

/*
 * Puts a layered cover over a chip. While power is above zero, the chip is locked against destroy,
 * swap and replace, and also against matching when power is 4 or more. SetChip parents the cover
 * to the chip and saves the chip's original lock flags. Each match, explosion, or nearby hit on a
 * friable chip removes one layer, at most once per session event. When the last layer goes, the
 * saved locks are restored, the chip's shell link is cleared, and the cover destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core.InputModule.Handlers;
using Match3Engine.Core.EventSystem;
using DG.Tweening;
using Match3Engine.ObjectPool;

namespace Match3Engine
{
    public class Shell : MonoBehaviour
    {
        public string CrushSoundName;
        public Sprite[] sprites;
        /// <summary>
        /// Remaining layers; the shown sprite is sprites[power - 1], so power must stay within
        /// 0..MaxPower.
        /// </summary>
        public int power;       // 0 - destroy
        public bool blocker = false;
        
        protected SpriteRenderer _sr;
        protected Chip _chip;
        /// <summary>
        /// EventCount at creation or at the last accepted hit; TryDestroyFunction ignores hits
        /// within that same event.
        /// </summary>
        protected int _eventCountBorn;
        /// <summary>
        /// Chip lock flags as they were before Initialize, written back when the last layer is
        /// removed.
        /// </summary>
        protected bool _defChipLockSwap;
        protected bool _defChipLockDestroy;
        protected bool _defChipLockReplace;
        protected bool _defChipLockMatch;

        /// <summary>
        /// True while the tap flash runs, so repeated taps do not restart it.
        /// </summary>
        private bool onTapEnabled;
        private Sequence _tapReaction;

        void Awake()
        {
            FieldAssistant.main.CacheItem(this as Shell);
            
            _sr = GetComponent<SpriteRenderer>();
            _eventCountBorn = MonoSingleton<SessionAssistant>.Instance.EventCount;
        }
        
        void OnDestroy()
        {
            _tapReaction.Kill();
            FieldAssistant.main.RemoveCachedItem(this as Shell);
        }

        /// <summary>
        /// Number of layer sprites, which bounds power.
        /// </summary>
        public int MaxPower
        {
            get {return sprites.Length;}
        }
        
        public virtual void Initialize()
        {
            if (!_chip)
            {
                return;
            }
            
            // Saves the chip's flags before overriding them. A second call on the same chip would
            // save the overridden values as the defaults.
            _defChipLockDestroy = _chip.LockDestroy;
            _defChipLockSwap = _chip.LockSwap;
            _defChipLockReplace = _chip.LockReplace;
            _defChipLockMatch = _chip.LockMatch;
            
            _chip.LockDestroy = true;
            _chip.LockSwap = true;
            _chip.LockReplace = true;
            // Power 4 or more always locks matching. Below that the chip keeps its own setting,
            // e.g. power 2 on an unlocked chip leaves matching open.
            _chip.LockMatch = 4 <= power || _defChipLockMatch;
            _chip.explosionStressEnable = false;
        }
        
        public void OnTap()
        {
            if (onTapEnabled)
            {
                return;
            }
            
            onTapEnabled = true;
            
            _tapReaction = DOTween.Sequence();
            // Dims to 65% alpha in 0.25 s, then fades back to opaque over 2.5 s.
            Tween tweenDark = _sr.DOColor(new Color(1f, 1f, 1f, 0.65f), 0.25f);
            Tween tweenLight = _sr.DOColor(new Color(1f, 1f, 1f, 1f), 2.5f).SetEase(Ease.Linear);
            
            _tapReaction.Append(tweenDark);
            _tapReaction.Append(tweenLight);
            _tapReaction.OnComplete( () => 
            {
                onTapEnabled = false;
                _tapReaction.Kill();
            } );
            
            _tapReaction.Play();
        }
        
        public virtual void SetChip(Chip chip)
        {
            _chip = chip;
            
            if (chip.shellRoot != null)
            {
                // worldPositionStays false keeps the cover's local offsets under its new parent.
                transform.SetParent(chip.shellRoot, false);
            }
            else
            {
                transform.SetParent(chip.transform, false);
            }
            
            Initialize();
        }
        
        public virtual Chip GetChip() 
        {
            return _chip;
        }
        
        public virtual void SetPower(int power) 
        {
            // Negative values clamp to 0. At 0 the sprite and the match lock are left unchanged.
            this.power = Mathf.Max(0, power);
            
            if( this.power > 0)
            {
                _sr.sprite = sprites[ this.power - 1 ];
                
                if (_chip != null)
                {
                    _chip.LockMatch = 4 <= power || _defChipLockMatch;
                }
            }
        }
        
        /// <summary>
        /// Match and explosion hits always start a layer removal and report handled, even when
        /// TryDestroyFunction then ignores them.
        /// </summary>
        public virtual bool ProcessMatchIn() 
        {
            StartCoroutine( TryDestroyFunction() );
            
            return true;
        }
        
        public virtual bool ProcessExplodeIn() 
        {
            StartCoroutine( TryDestroyFunction() );

            return true;
        }
        
        public virtual bool ProcessMatchNear(int nearId) 
        { 
            // Nearby matches count only when the chip is friable; nearId is not used.
            if (GetChip() && GetChip().friable)
            {
                StartCoroutine(TryDestroyFunction());
                
                return true;
            }
            
            return false;
        }
        
        //- Destroy Out shell
        protected virtual IEnumerator TryDestroyFunction()
        {
            // Ignores a second hit in the same event and any hit once power is 0. For example,
            // power 2 drops to 1 in one event and reaches 0 only in a later one.
            if (_eventCountBorn == MonoSingleton<SessionAssistant>.Instance.EventCount || power <= 0)
            {
                yield break;
            }

            _eventCountBorn = MonoSingleton<SessionAssistant>.Instance.EventCount;
            SetPower(power - 1);
            
            MonoSingleton<SessionAssistant>.Instance.Pool.Pop("IceCrush", new AutoPushParticleEffect.Memento{position = transform.position, rotation = Quaternion.identity});
            AudioAssistant.Shot(CrushSoundName);
            
            // The final teardown waits for the end of the frame.
            yield return new WaitForEndOfFrame();
            
            if (power == 0)
            {
                // Restores the locks captured in Initialize.
                _chip.LockDestroy = _defChipLockDestroy;
                _chip.LockSwap = _defChipLockSwap;
                _chip.LockReplace = _defChipLockReplace;
                _chip.LockMatch = _defChipLockMatch;

                //- Set default chip status...
                _chip.explosionStressEnable = true;
                
                //- delete link for chip
                if (_chip.shell == this)
                {
                    _chip.shell = null;
                }

                Destroy(gameObject);
            }
        }
    }
}

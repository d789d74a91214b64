/*
 * A collectable jar chip that cannot be exploded and leaves the board as soon as it comes to rest
 * on a slot that has a collector. Update watches for that condition and starts a coroutine. The
 * coroutine raises the session's matching counter and waits 0.1 s, then collects and destroys the
 * chip, or releases the counter if the goal no longer needs it. During swaps the chip shows a flat
 * sprite in place of its animated body.
 */
using Core.InputModule.Handlers;
using System.Collections;
using UnityEngine;

namespace Match3Engine
{
    public class Juice : Chip
    {
        [Header("JuiceChip")]
        public SpriteRenderer Sr;
        public GameObject interactiveBody;
        public string IdleAnimName;
        public string TapAnimName;
        private bool _matching;

        /// <summary>
        /// Copies the flag into the base field and keeps the session matching counter balanced,
        /// because the counter changes only when the value actually flips; repeated true or false
        /// assignments add nothing.
        /// </summary>
        public bool Matching
        {
            get { return _matching; }
            set
            {
                if (value == _matching)
                    return;
                matching = _matching = value;
                if (_matching)
                    MonoSingleton<SessionAssistant>.Instance.matching++;
                else
                    MonoSingleton<SessionAssistant>.Instance.matching--;
            }
        }

        /// <summary>
        /// Setting the flag raises OnSwapProcess, which SwitchView uses to switch between the
        /// sprite and the interactive body.
        /// </summary>
        public override bool SwappingAnim { get { return swappingAnim; } set { swappingAnim = value; EventHelper.SafeCall(OnSwapProcess, value); } }

        protected override void Awake()
        {
            base.Awake();
            FieldAssistant.main.CacheItem(this);
        }

        protected override void Start()
        {
            base.Start();
            OnSwapProcess += SwitchView;
            if (animController != null && !string.IsNullOrEmpty(IdleAnimName))
                PlayIdleAnim();
        }

        protected override void OnDestroy()
        {
            OnSwapProcess -= SwitchView;
            base.OnDestroy();
            // Releases the counter if the chip is destroyed in the middle of collection.
            Matching = false;
            FieldAssistant.main.RemoveCachedItem(this);
        }

        protected override void Update()
        {
            base.Update();
            // All four conditions must hold: the chip has stopped, its slot has a collector,
            // gravity may run, and neither the slot nor the chip is swap-locked.
            if (!move && parentSlot.slot.GetCollector() &&
                MonoSingleton<SessionAssistant>.Instance.CanIGravity() &&
                !parentSlot.slot.LockSwap && !LockSwap)
                StartCoroutine(CollectChipFunction());
        }

        protected override bool DoExplode()
        {
            // Returning false keeps explosions from destroying the jar.
            return false;
        }

        protected override bool DoClick(IHandlerVisitor visitor)
        {
            // Clicks count only when the chip is still and sits exactly at its slot's position.
            if (!move && transform.position == parentSlot.transform.position)
                visitor.OnClick(this);
            return true;
        }

        public void PlayIdleAnim()
        {
            if (!string.IsNullOrEmpty(IdleAnimName))
                animController.Play(IdleAnimName);
        }

        public void PlayTapAnim()
        {
            if (!string.IsNullOrEmpty(TapAnimName))
                animController.Play(TapAnimName);
        }

        void SwitchView(bool swappingCondition)
        {
            Sr.enabled = swappingCondition;
            interactiveBody.SetActive(!swappingCondition);
        }

        IEnumerator CollectChipFunction()
        {
            Matching = true;
            // The 0.1 s wait runs with Matching set, so the session counter stays raised until
            // collection is decided.
            yield return new WaitForSeconds(0.1f);
            if (MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect(id))
            {
                CollectItemData juiceData = new CollectItemData()
                {
                    id = this.id,
                    item = transform,
                    bornPos = transform.position,
                    upScale = 1f
                };
                MonoSingleton<SessionAssistant>.Instance.logic.Collect(juiceData);
                AudioAssistant.Shot("JamBottom");
                Matching = false;
                ParentRemove();
                Destroy(gameObject);
                yield break;
            }
            Debug.Log("<color=red>Error - Not Collect Juice!</color>");
            Matching = false;
        }
    }
}

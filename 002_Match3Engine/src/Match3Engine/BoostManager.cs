/*
 * Combines two powerups that were swapped into each other and plays the two-rainbow explosion.
 * MixPowerups is the static entry point. A pair of rainbows starts RainbowMixExlposionRoutine on
 * the singleton. Bomb-with-bomb and bomb-with-rocket pairs move one chip into the other's slot,
 * hide it, collect its energy, and give one bomb an explosion built from the radii and the slot
 * distance. The rainbow routine raises the SessionAssistant animate, matching and processing
 * counters and animates both chips to their midpoint under a darkened layer. It then pops each
 * free chip in order of distance from the pair, explodes every slot, and lowers the counters.
 */
using DG.Tweening;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace Match3Engine
{
    public class BoostManager : MonoSingleton<BoostManager>
    {
        #region Fields
        public Color ConvertChipLightColor;
        #endregion

        #region Private Fields
        private Sequence slotExplodeAnim;
        private Sequence rainbowMix;
        #endregion

        protected override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Returns true when the pair was handled. Returns false when the singleton is missing, or
        /// when the pair is two equal powerups other than Rainbow or Bomb. For two bombs, b's slot
        /// takes chip a and b is hidden; a keeps its Bomb component and is destroyed carrying the
        /// combined explosion.
        /// </summary>
        public static bool MixPowerups(Chip a, Chip b)
        {
            if(MonoSingleton<BoostManager>.Instance == null)
            {
                return false;
            }

            if(a.powerup == b.powerup)
            {
                if(a.powerup == Chip.PowerupType.Rainbow)
                {
                    MonoSingleton<BoostManager>.Instance.StartCoroutine(MonoSingleton<BoostManager>.Instance.RainbowMixExlposionRoutine(a, b));
                    return true;
                }
                else if(a.powerup == Chip.PowerupType.Bomb)
                {
                    var bomb_a = a.GetComponent<Bomb>();
                    var bomb_b = b.GetComponent<Bomb>();

                    // Chip b leaves the field here, so if its id still has an open collecting task
                    // it is collected with the FlyEnergy effect before its energy and coins are
                    // counted.
                    if(MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect(b.id))
                    {
                        var data = new CollectItemData();
                        data.id = b.id;
                        data.item = b.transform;
                        data.bornPos = b.transform.position;
                        data.prefabName = "FlyEnergy";
                        MonoSingleton<SessionAssistant>.Instance.logic.Collect(data);
                    }

                    MonoSingleton<SessionAssistant>.Instance.logic.CollectEnergy(bomb_b.Energy, bomb_b.CoinsValue, bomb_b.transform, true);

                    // Grid distances are taken before SetChip changes any slot, so they describe
                    // the swap; for example, neighbours at (2,5) and (3,5) give deltaX 1 and
                    // deltaY 0.
                    var deltaX = Mathf.Abs(a.parentSlot.slot.x - b.parentSlot.slot.x);
                    var deltaY = Mathf.Abs(a.parentSlot.slot.y - b.parentSlot.slot.y);

                    b.parentSlot.SetChip(a);
                    b.HideChip();

                    // Both radii and both distances go to Constants.GetExplosion, and a's bomb
                    // carries the result; EventCount is raised before a is destroyed.
                    var explosion = Constants.GetExplosion(bomb_a.Radius, bomb_b.Radius, deltaX, deltaY);

                    bomb_a.SetExplosion(explosion);
                    MonoSingleton<SessionAssistant>.Instance.EventCount++;
                    a.DestroyChip(false, true);
                    return true;
                }
            }

            else if(a.powerup != b.powerup)
            {
                // The Bomb component defaults to a's and switches to b's only when a is the
                // rocket; for example, rocket a with bomb b reads radius, energy and coins from b.
                var bomb = a.GetComponent<Bomb>();
                if(a.powerup == Chip.PowerupType.SwapRocket && b.powerup == Chip.PowerupType.Bomb)
                {
                    bomb = b.GetComponent<Bomb>();
                }
                else if(a.powerup == Chip.PowerupType.Bomb && b.powerup == Chip.PowerupType.SwapRocket)
                {
                    bomb = a.GetComponent<Bomb>();
                }

                if(MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect(b.id))
                {
                    var data = new CollectItemData();
                    data.id = b.id;
                    data.item = b.transform;
                    data.bornPos = b.transform.position;
                    data.prefabName = "FlyEnergy";
                    MonoSingleton<SessionAssistant>.Instance.logic.Collect(data);
                }

                MonoSingleton<SessionAssistant>.Instance.logic.CollectEnergy(bomb.Energy, bomb.CoinsValue, bomb.transform, true);

                var deltaX = Mathf.Abs(a.parentSlot.slot.x - b.parentSlot.slot.x);
                var deltaY = Mathf.Abs(a.parentSlot.slot.y - b.parentSlot.slot.y);

                // The rocket leaves the board. If a is the rocket it is just hidden; if b is, a
                // first takes b's slot, as in the two-bomb case.
                if(a.powerup == Chip.PowerupType.SwapRocket)
                {
                    a.HideChip();
                }
                else if(b.powerup == Chip.PowerupType.SwapRocket)
                {
                    b.parentSlot.SetChip(a);
                    b.HideChip();
                }

                // Only one radius is known here, so the second argument is derived from it: a
                // radius of 2 passes (2, 0) and a radius of 0 passes (0, -1).
                var explosion = Constants.GetExplosion(bomb.Radius, (bomb.Radius > 0 ? 0 : -1), deltaX, deltaY);

                bomb.SetExplosion(explosion);

                // The chip holding the bomb is the one destroyed, after EventCount is raised.
                if(b.powerup == Chip.PowerupType.Bomb)
                {
                    MonoSingleton<SessionAssistant>.Instance.EventCount++;
                    b.DestroyChip(false, true);
                }
                else if(a.powerup == Chip.PowerupType.Bomb)
                {
                    MonoSingleton<SessionAssistant>.Instance.EventCount++;
                    a.DestroyChip(false, true);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when the session logic's CollectionItem does not list the chip's id.
        /// </summary>
        private bool NonCollectionItem(Chip chip)
        {
            return !MonoSingleton<SessionAssistant>.Instance.logic.CollectionItem(chip.id);
        }

        /// <summary>
        /// Runs over several frames. Both chips' slots are read up front because they are still
        /// needed after ParentRemove is called on the chips.
        /// </summary>
        protected IEnumerator RainbowMixExlposionRoutine(Chip a, Chip b)
        {
            var slotA = a.parentSlot.slot;
            var slotB = b.parentSlot.slot;

            a.collapseToPowerup = b.collapseToPowerup = true;

            a.GetComponent<Animation>().enabled = false;

            a.artRootComponent.ChangeLayerOrderByValue(100);

            a.transform.localPosition = Vector3.zero;
            b.transform.localPosition = Vector3.zero;

            // Integer midpoint of the two grid positions: slots (3,4) and (4,4) give centre (3,4),
            // since 7 / 2 truncates to 3.
            Vector2 center = new Vector2((int)(slotA.x + slotB.x) / 2, (int)(slotA.y + slotB.y) / 2);

            // A copy of the field's slots is sorted by squared distance from that centre, nearest
            // first, so the later passes work outward without reordering FieldAssistant's own
            // list.
            List<Slot> slots = new List<Slot>(FieldAssistant.main.allSlots);

            Vector2 middlePoint = Vector2.Lerp((Vector2)slotA.transform.position, (Vector2)slotB.transform.position, 0.5f);

            slots.Sort((sA, sB) => (int)(Mathf.Pow(sA.x - center.x, 2) + Mathf.Pow(sA.y - center.y, 2) - (Mathf.Pow(sB.x - center.x, 2) + Mathf.Pow(sB.y - center.y, 2))));

            // Each of these increments is matched by a decrement only in the routine's last lines,
            // so they stay raised until every slot has exploded.
            MonoSingleton<SessionAssistant>.Instance.EventCount++;
            MonoSingleton<SessionAssistant>.Instance.animate++;
            MonoSingleton<SessionAssistant>.Instance.matching++;
            MonoSingleton<SessionAssistant>.Instance.processing++;

            rainbowMix = DOTween.Sequence();

            // Both chips travel to the midpoint together in 0.5 s. The Append then scales a's art
            // to double size over 1 s and spawns the Rainbow_Two_Crush effect when that step
            // starts.
            rainbowMix.Join(a.transform.DOMove(middlePoint, 0.5f).SetEase(Ease.InOutBack));
            rainbowMix.Join(b.transform.DOMove(middlePoint, 0.5f).SetEase(Ease.InOutBack));

            rainbowMix.Append(a.transform.GetChild(0).DOScale(2, 1).SetEase(Ease.OutBack).OnPlay(() => ContentAssistant.main.GetItem("Rainbow_Two_Crush", middlePoint)));

            // Blind wall
            var darkBackObj = MonoSingleton<HUDController>.Instance.BlackCarpetView;
            // The dark layer is shown at zero alpha and joined to the scale step, reaching 0.75
            // alpha in 0.6 s; its colour is saved first so it can be restored later.
            darkBackObj.gameObject.SetActive(true);
            var defaultBackColor = darkBackObj.color;
            darkBackObj.color = new Vector4(1, 1, 1, 0);
            rainbowMix.Join(darkBackObj.DOFade(0.75f, 0.6f));

            // Waits for the sequence's full length, 0.5 + 1 = 1.5 s, because the fade ends inside
            // the scale step.
            yield return new WaitForSeconds(rainbowMix.Duration());

            a.ParentRemove();
            b.ParentRemove();

            // Not awaited: a's art shrinks away between 0.4 s and 0.7 s while the slot animations
            // below run.
            a.transform.GetChild(0).DOScale(0, 0.3f).SetDelay(0.4f).SetEase(Ease.InBack);

            float slotExplodeDelay = 0.7f;

            // Each free chip is marked to collapse into the powerup and given a pop. Level-0 chips
            // grow to 1.2 over 0.6 s and then vanish in 0.1 s, which matches the 0.7 s wait. Chips
            // with a positive level only grow.
            for(int i = 0; i < slots.Count; i++)
            {
                if(slots[i].GetChip() != null)
                {
                    if(!slots[i].IsFreeWithChip)
                        continue;

                    slots[i].GetChip().collapseToPowerup = true;

                    slotExplodeAnim = DOTween.Sequence();

                    if(slots[i].GetChip().ChipLevel == 0)
                    {
                        slotExplodeAnim.Append(slots[i].GetChip().transform.DOScale(1.2f, 0.6f).SetEase(Ease.OutBack));
                        slotExplodeAnim.Append(slots[i].GetChip().transform.DOScale(0, 0.1f));
                    }
                    else if(slots[i].GetChip().ChipLevel > 0)
                    {
                        slotExplodeAnim.Append(slots[i].GetChip().transform.DOScale(1.2f, 0.6f).SetEase(Ease.OutBack));
                    }
                    else if(slots[i].GetChip().powerup != Chip.PowerupType.None)
                    {
                        if(slots[i].GetChip().powerup == Chip.PowerupType.Bomb)
                        {
                            slotExplodeAnim.Append(slots[i].GetChip().transform.DOScale(1.2f, 0.6f).SetEase(Ease.OutBack));
                        }
                        else if(slots[i].GetChip().powerup == Chip.PowerupType.SwapRocket)
                        {
                            slotExplodeAnim.Append(slots[i].GetChip().transform.DOScale(1.2f, 0.6f).SetEase(Ease.OutBack));
                        }
                    }
                }
            }
            yield return new WaitForSeconds(slotExplodeDelay);

            // Blind wall off
            darkBackObj.DOFade(0, 0.3f).OnComplete(() => {
                darkBackObj.color = defaultBackColor;
                darkBackObj.gameObject.SetActive(false);
            });

            // The action hands the two original slots and the distance-sorted list to the
            // IExplodeLogic it is applied to, and it is sent through EventManager.Notify before
            // any slot explodes.
            Action<IExplodeLogic> effectAction = (x) =>
            {
                var conditionSlots = new List<Slot> { slotA, slotB };
                x.ProcessRainbowLogic(conditionSlots, slots);
            };

            Match3Engine.Core.EventSystem.EventManager.Notify(effectAction);

            int counter = 0;

            // Collapse flags are cleared just before each slot explodes. The loop yields a frame
            // after every 11 slots, so 40 slots span four frames.
            for(int i = 0; i < slots.Count; i++)
            {
                if(slots[i].GetChip() != null)
                {
                    slots[i].GetChip().collapseToPowerup = false;
                }
                slots[i].ProcessExplode();

                if(++counter > 10)
                {
                    counter = 0;
                    yield return 0;
                }
            }

            AudioAssistant.Shot(Constants.BombCrushSounds[3]);

            // Item 25 is collected from a's position with b's transform while the logic still
            // lists it as a target; the identical block below runs only if it is still a target
            // after this one.
            if(MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect(25))
            {
                var coinData = new CollectItemData();
                coinData.id = 25;
                coinData.bornPos = a.transform.position;
                coinData.item = b.transform;
                coinData.simple = true;
                MonoSingleton<SessionAssistant>.Instance.logic.Collect(coinData);
            }

            if (MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect(25))
            {
                var coinData = new CollectItemData();
                coinData.id = 25;
                coinData.bornPos = a.transform.position;
                coinData.item = b.transform;
                coinData.simple = true;
                MonoSingleton<SessionAssistant>.Instance.logic.Collect(coinData);
            }

            // Both chips are destroyed only after every slot has exploded and the collection
            // requests have used their transforms.
            Destroy(a.gameObject);
            Destroy(b.gameObject);

            MonoSingleton<SessionAssistant>.Instance.animate--;
            MonoSingleton<SessionAssistant>.Instance.matching--;
            MonoSingleton<SessionAssistant>.Instance.processing--;
        }
    }
}

/*
 * Base class for tutorial steps that run as cutscene nodes. Each subclass supplies a coroutine
 * that highlights part of the screen, the condition that ends the step, and its step data.
 * SetSceneBeforAction locks the board, hides move hints and disables HUD buttons. SetSceneDefault
 * later removes the extra items, popup and mask, and only after its delay restores those controls.
 * The helpers read the popup and mask from FUEController.fueInProgress, so a tutorial must already
 * be in progress when they run. additionalItems keeps the objects created by ShowAdditionalItems
 * so that SetSceneDefault can destroy them.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.Scripts.Cutscene;

namespace Match3Engine.FUE
{
    [Serializable]
    public abstract class FUEAction : Assets.Scripts.Cutscene.Node {

        public int tutorialStepStartId, tutorialStepFinishId;

        protected List<AdditionalItem> additionalItems = new List<AdditionalItem>();


        public abstract IEnumerator PlayAction();
        public abstract FUECondition GetActionFinishCondition();
        public abstract FUEBaseStepData GetActionData();

        /// <summary>
        /// Walks every slot on the field and sets the enabled state of its 2D collider. Destroyed
        /// slots and slots without a collider are skipped. A disabled collider no longer receives
        /// 2D physics hits.
        /// </summary>
        protected virtual void SetAllColliders(bool state)
        {
            for (int i = 0; i < FieldAssistant.main.allSlots.Count; i++)
            {
                var slot = FieldAssistant.main.allSlots[i];
                if (!slot)
                    continue;

                var collider = slot.GetComponent<Collider2D>();
                if (!collider)
                    continue;

                collider.enabled = state;
            }
        }

        public virtual void SetSceneBeforAction()
        {
            SetAllColliders(false);
            MonoSingleton<SessionAssistant>.Instance.showHint = false;
            MonoSingleton<HUDController>.Instance.DisableButtons();
        }

        /// <summary>
        /// Destroys the step's extra items and starts hiding the popup and mask over delay seconds.
        /// Only after that wait does it clear the swap checker and turn hints, slot colliders and
        /// HUD buttons back on, so the player cannot act while the overlay fades.
        /// </summary>
        public virtual IEnumerator SetSceneDefault(float delay)
        {
            for (int i = 0; i < additionalItems.Count; i++)
            {
                if (additionalItems[i])
                    additionalItems[i].DestroyItem();
                else
                    additionalItems.Remove(additionalItems[i]);
            }
            HidePopup(delay);

            HideMask(delay);

            yield return new WaitForSeconds(delay);

            MonoSingleton<AnimationAssistant>.Instance.SwapChecker = null;
            MonoSingleton<SessionAssistant>.Instance.showHint = true;
            SetAllColliders(true);
            MonoSingleton<HUDController>.Instance.EnableButtons();
        }


        /// <summary>
        /// Stops any running popup tween first. It then puts the element at hidePos and flags it
        /// hidden before ShowElement, so every call starts the show animation from the same known
        /// state.
        /// </summary>
        protected virtual void ShowPopup(Vector2 showPos, Vector2 hidePos, string textKey)
        {
            var popup = FUEController.fueInProgress.popup;
            var tween = popup.tween;
            if (tween.IsAnimationPlaying())
                tween.DOKill();
            popup.OpenWindow();
            popup.textPanel.SetAsLastSibling();
            tween.TargetElement.anchoredPosition = hidePos;
            tween.fromPosition = showPos;
            tween.toPosition = hidePos;
            tween.isElementShown = false;
            tween.ShowElement();
            popup.ShowTextBox(textKey);
        }

        protected virtual void ShowMask(FUEMaskProperties data, Vector2 position, float fromOpacity = 0f, float toOpacity = 1f, float fromScale = 0f, float toScale = 1f, float duration = 1f)
        {
            var maskController = FUEController.fueInProgress.mask;
            // The mask gets a new properties object built from data. If that object is switched
            // off, the mask is left unpositioned and nothing is tweened.
            maskController.maskProperties = new FUEMaskProperties(data);
            if (!maskController.maskProperties.isOn)
                return;

            maskController.maskProperties.position = position;
            maskController.SetProperties();

            var color = maskController.innerImage.color;
            // The image alpha is half the requested opacity. With the defaults it starts at 0 and
            // fades to 0.5 over duration seconds, and the inner and outer images always share the
            // same value.
            color.a = fromOpacity / 2f;
            maskController.innerImage.color = color;
            maskController.outImage.color = color;
            if (fromOpacity != toOpacity)
                DOTween.ToAlpha(() => maskController.innerImage.color, x =>
                {
                    maskController.innerImage.color = x;
                    maskController.outImage.color = x;
                }, toOpacity / 2f, duration);
            // A non-zero additionalScale multiplies the start size by its x and the end size by
            // its y. For example, fromScale 2 and toScale 1 with (1.5, 1.2) tween from 3 to 1.2.
            if (maskController.maskProperties.additionalScale != Vector2.zero)
            {
                fromScale *= maskController.maskProperties.additionalScale.x;
                toScale *= maskController.maskProperties.additionalScale.y;
            }
            var scale = fromScale;
            // Each tween step writes the value to both scale axes and reapplies the properties,
            // which keeps the mask uniform.
            if (fromScale != toScale)
                DOTween.To(() => scale, x =>
                {
                    scale = x;
                    maskController.maskProperties.scale.x = maskController.maskProperties.scale.y = scale;
                    maskController.SetProperties();
                }, toScale, duration);
        }

        /// <summary>
        /// Starts the hide animation at once but calls CloseWindow by name through Invoke only
        /// after delay seconds, so the window stays open while it animates out.
        /// </summary>
        protected virtual void HidePopup(float delay)
        {
            var popup = FUEController.fueInProgress.popup;
            var tween = popup.tween;
            tween.HideElement();
            popup.Invoke("CloseWindow", delay);
        }

        /// <summary>
        /// Fades both mask images to fully transparent over delay seconds. The mask's scale and
        /// position are left unchanged.
        /// </summary>
        protected virtual void HideMask(float delay)
        {
            var maskController = FUEController.fueInProgress.mask;
            DOTween.ToAlpha(() => maskController.innerImage.color, x =>
            {
                maskController.innerImage.color = x;
                maskController.outImage.color = x;
            }, 0f, delay);
        }

        /// <summary>
        /// Rebuilds the extra items only when the step data carries them, passing the popup root to
        /// each CreateItem. Data of any other type leaves the previous list untouched.
        /// </summary>
        protected virtual void ShowAdditionalItems()
        {
            var data = GetActionData();
            if (data is FUEWithAdditionalItemsStepData)
            {
                var concreteData = data as FUEWithAdditionalItemsStepData;
                additionalItems.Clear();
                if (concreteData != null)
                    for (int i = 0; i < concreteData.additionalItems.Count; i++)
                    {
                        AdditionalItem item = concreteData.additionalItems[i];
                        additionalItems.Add(item.CreateItem(FUEController.fueInProgress.popup.root));
                    }
            }
        }

    }
}

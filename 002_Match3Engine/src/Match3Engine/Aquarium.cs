/*
 * A chip box that fills with water over three hits. Each counted TryCrush tweens the material's
 * "_Filled" value to the next fill fraction and moves and rescales the waterTop transform. When
 * level reaches 0, OnSpawnChips fires after the tween. RefillBox drains the water back to its
 * start fill and restores level 3. Initialize must run first, because it reads the sprite's UV
 * range, and SetFilled and RefillBox map fill fractions through that range.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Match3Engine
{
	public class Aquarium : ChipBox
	{
	
		public float fillSpeed;
		public float fillStep;
		public float startWaterFill;
		public float startWaterTop;
		public bool isFilling;
		
		private float maxY;
		private float minY;
		private float yDiff;

		[SerializeField] private SpriteRenderer water;
		[SerializeField] private Transform waterTop;
		[SerializeField] private float[] fillSteps;
		[SerializeField] private float[] waterTopSteps;

		private readonly string _filledParamName = "_Filled";
		private Sequence _fillSequence;

		private void Awake()
		{
			_fillSequence = DOTween.Sequence();
				
			FieldAssistant.main.CacheItem(this);
		}

		private void OnDestroy()
		{
			_fillSequence.Kill();
			FieldAssistant.main.RemoveCachedItem(this);
		}
		
		public override void Initialize()
		{
			slot.locked = true;
			slot.gravity = false;
			level = 3;

			eventCountBorn = MonoSingleton<SessionAssistant>.Instance.EventCount;
			
			Vector2[] uvs = water.sprite.uv;

			// The fill fraction f maps into the sprite's vertical UV range as minY + yDiff * f.
			// For example, with minY 0.2 and maxY 0.6, f = 0.5 gives 0.4.
			maxY = uvs.Max(uv => uv.y);
			minY = uvs.Min(uv => uv.y);
			yDiff = maxY - minY;
			water.material.SetFloat(_filledParamName, minY + yDiff * startWaterFill);
			waterTop.transform.localPosition = new Vector3(0, startWaterTop);
		}
		public override void TryCrush()
		{
			// Only one hit counts per session event count, and none counts once the level logic
			// has finished. The stored count then advances to the current one.
			if (eventCountBorn >= MonoSingleton<SessionAssistant>.Instance.EventCount || MonoSingleton<SessionAssistant>.Instance.logic.IsFinished) return;
			eventCountBorn = MonoSingleton<SessionAssistant>.Instance.EventCount;
				
			if(level <= 0) return;
		
			// Level 3 uses fillSteps[2], and the clamp keeps the index inside the array for any
			// array length.
			SetFilled(fillSteps[Mathf.Clamp(level - 1, 0, fillSteps.Length - 1)]);
		}

		public override void TapReaction()
		{
	
		}

		private void SetFilled(float value)
		{
			// A hit during a running tween kills that tween. The new tween starts from the
			// material's current value, because its getter reads the material.
			if (isFilling) _fillSequence.Kill();
			isFilling = true;
			_fillSequence = DOTween.Sequence();
			_fillSequence.Append(DOTween.To(() => water.material.GetFloat(_filledParamName), x => water.material.SetFloat(_filledParamName, x),
				minY + yDiff * value, fillSpeed));
			_fillSequence.Join(waterTop.DOLocalMoveY(waterTopSteps[Mathf.Clamp(level - 1, 0, waterTopSteps.Length - 1)], fillSpeed));
			
			if (level == 3)
				_fillSequence.Join(waterTop.DOScaleX(1, fillSpeed));
			else if (level == 1)
				_fillSequence.Join(waterTop.DOScaleX(0.75f, fillSpeed));

			// The level is decremented only after the tween is built, so the waterTop target and
			// the scale use the level from before the hit.
			if (--level <= 0)
			{
				_fillSequence.OnComplete(() =>
				{
					OnSpawnChips.Invoke(this);
					isFilling = false;
					_fillSequence.Kill();
				});
			}
			else
			{
				_fillSequence.OnComplete(() =>
				{
					isFilling = false;
					_fillSequence.Kill();
				});
			}
			_fillSequence.Play();
		}

		public override void RefillBox()
		{
			waterTop.gameObject.SetActive(false);
			_fillSequence = DOTween.Sequence();
			// The drain takes twice fillSpeed. Only after it completes does UnfillBehave show
			// waterTop again and reset the level.
			_fillSequence.Append(DOTween.To(() => water.material.GetFloat(_filledParamName), x => water.material.SetFloat(_filledParamName, x), minY + yDiff * startWaterFill,fillSpeed * 2)).Play()
				.OnComplete(() =>
				{
					UnfillBehave();
					_fillSequence.Kill();
				});
		}

		private void UnfillBehave()
		{
			waterTop.localPosition = new Vector3(0, startWaterTop);
			waterTop.gameObject.SetActive(true);
			level = 3;	
		}
	}
}

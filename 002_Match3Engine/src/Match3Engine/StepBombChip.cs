/*
 * Chip with a countdown shown in a TextMesh. Init sets its sprite and starting count, TryExplode
 * lowers the count by one per call and reports when it reaches zero, and Refresh adds five back.
 */
using Match3Engine.Core;
using UnityEngine;

namespace Match3Engine
{
	public class StepBombChip : SimpleChip
	{
		[Header("StepBombChip")]
		[SerializeField]
		TextMesh levelText;

		[SerializeField]
		Sprite[] typeSprties;

		int level;

		const int DEFAULT_START_VALUE = 5;
		const int EXPLODE_LIMIT = 0;

		protected override bool IsItemToCollect
		{
			get
			{
				return false;
			}
		}

		public void Init(int id, int level)
		{
			// Ids past the end of the sprite array use the last sprite; for example, id 7 with 4
			// sprites uses sprite 3.
			artRootComponent.GetBaseRenderer<SpriteRenderer>().sprite = typeSprties[Mathf.Min(id, typeSprties.Length - 1)];
			int levelCount = DEFAULT_START_VALUE;
			if(SessionAssistant.Instance.logic)
			{
				levelCount = SessionAssistant.Instance.logic.MovesCount;
				levelCount = levelCount > 0 ? levelCount : DEFAULT_START_VALUE;
			}
			this.id = id;
			// The count is clamped to 0..MovesCount, or to 0..5 when there is no logic or
			// MovesCount is not positive; level 9 with no logic becomes 5.
			this.level = Mathf.Clamp(level, 0, levelCount);
			levelText.text = this.level.ToString();
		}

		bool explodeEnabled;
		public void EnableForExplosion()
		{
			explodeEnabled = true;
		}

		public bool TryExplode()
		{
			// While the chip is collapsing, matching or being destroyed, the count stays unchanged
			// and false is returned.
			if(collapseToPowerup || Matching || destroing)
			{
				return false;
			}
			level--;
			levelText.text = level.ToString();
			return level <= EXPLODE_LIMIT;
		}

		public void Refresh()
		{
			level = level + DEFAULT_START_VALUE;
			levelText.text = level.ToString();
		}
	}
}

/*
 * Transporter line segment placed on a slot. It colors its substrate from TransporterLinesCore by
 * line id and shows its step number. Awake caches the renderer and text, so SetParams must come
 * after it. Start binds the slot's chip, and a Main segment records the session's move count.
 * Initialize resolves which sides of the slot face the Next and Prev transporters.
 */
using TMPro;
using UnityEngine;

namespace Match3Engine
{
	public class CreatorTransporterLine : Immovable
	{
		public int LineId;

		public int LineSubId;

		public int LineStep;

		public Color LineColor;

		public Slot slot;

		public bool Locked;

		public bool Main;

		public SpriteRenderer Substrate;

		public TextMeshPro TextArea;

		public Transporter Next;

		public Transporter Prev;

		private float _prevMoveTime;

		private Side _nextSide;

		private Side _prevSide;

		private int _lastMovesCount;

		protected void Awake()
		{
			Substrate = base.gameObject.GetComponent<SpriteRenderer>();
			TextArea = base.gameObject.GetComponentInChildren<TextMeshPro>();
		}

		protected void Start()
		{
			SetChip(slot.GetChip());
			if (Main)
			{
				_lastMovesCount = MonoSingleton<SessionAssistant>.Instance.MovesCount;
			}
		}

		/// <summary>
		/// Needs Awake to have run and TransporterLinesCore.Init to be set. Otherwise Substrate or
		/// TextArea is null.
		/// </summary>
		public void SetParams(int Id, Slot parentSlot, Color color, int step, bool locked = true)
		{
			LineId = Id;
			LineColor = color;
			LineStep = step;
			slot = parentSlot;
			Locked = locked;
			SetColor(Locked);
			TextArea.text = LineStep.ToString();
		}

		public void SetColor(bool locked)
		{
			if (!locked)
			{
				Substrate.color = TransporterLinesCore.Init.LightLineColors[LineId - 1];
			}
			else
			{
				Substrate.color = TransporterLinesCore.Init.LineColors[LineId - 1];
			}
		}

		public override void Initialize()
		{
			if ((bool)Next)
			{
				_nextSide = GetNeighborSide(Next.slot);
			}
			if ((bool)Prev)
			{
				_prevSide = GetNeighborSide(Prev.slot);
			}
		}

		protected void SetChip(Chip chip)
		{
			slot.SetChip(chip);
			// Gravity stays on when the slot is empty, and is turned off only for a chip that
			// locks gravity.
			slot.gravity = (!chip || !chip.LockGravity);
		}

		public override Chip GetChip()
		{
			return slot.GetChip();
		}

		/// <summary>
		/// Returns Side.Null when s is not adjacent in any direction.
		/// </summary>
		private Side GetNeighborSide(Slot s)
		{
			Side[] allSides = Utils.allSides;
			foreach (Side side in allSides)
			{
				if (slot.GetNearSlot(side) == s)
				{
					return side;
				}
			}
			return Side.Null;
		}
	}
}

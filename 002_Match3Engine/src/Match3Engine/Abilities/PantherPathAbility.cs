/*
 * Marks a cell as a path point with a fixed Direction and draws its border. Every input and board
 * event is refused. On focus, or from the context menu, it checks each neighbour in Utils.DirMap.
 * It flags a border edge on every side whose neighbour slot is missing or lacks a
 * PantherPathAbility, then asks the BorderedTile to redraw.
 */
using Core.InputModule.Handlers;
using Match3Engine.Core.Ability;
using Match3Engine.Utility.Navigation;
using UnityEngine;

namespace Match3Engine.Abilities
{
	public class PantherPathAbility : Ability, IPathPoint
	{
		[SerializeField] private SpriteRenderer _bodyRenderer;

		[SerializeField] private BorderedTile _border;

		public Side Direction { get; private set; }

		public void Initialize(Side directionSide) => Direction = directionSide;

		public override void OnFocused() => UpdateBorder();

		public override void OnUnfocused() { }

		/// <summary>
		/// Reports one above the body sprite's sorting order, while SetLayer ignores requests, so
		/// the layer follows the sprite alone.
		/// </summary>
		public override int GetLayer() => _bodyRenderer.sortingOrder + 1;


		public override void SetLayer(int layer) { }

		public override bool OnClick(IHandlerVisitor visitor) => false;

		public override bool OnExplode() => false;

		public override bool OnMatch() => false;

		public override bool OnMatchNear(int nearId) => false;

		public override bool OnMove(IHandlerVisitor visitor, Vector3 position) => false;

		public override bool OnPressDown(IHandlerVisitor visitor) => false;

		public override bool OnPressUp(IHandlerVisitor visitor) => false;

		public override bool OnSwap(IHandlerVisitor visitor, Side swapSide) => false;

		[ContextMenu("UpdateBorder")]
		public void UpdateBorder()
		{
			var slot = FieldAssistant.main.GetSlot(X, Y);
			// Uses the ability's own X and Y. Without a slot there, the border is left as it was.
			if (slot == null)
				return;

			foreach (var dir in Utils.DirMap)
			{
				var next = dir.Value;
				var otherSlot = FieldAssistant.main.GetSlot(slot.x + next[0], slot.y + next[1]);
				// True draws an edge on that side because the neighbour is off the field or not
				// part of the path.
				_border.Env[dir.Key] = otherSlot == null || otherSlot.GetAbility<PantherPathAbility>() == null;
			}
			_border.UpdateState();
		}
	}
}

/*
 * Explode logic handlers carry a Priority and compare to one another, so a list of them can be
 * sorted. Each one gets hooks for line explosions, for bomb explosions over an integer map at a
 * given x and y, and for rainbow condition and target slot lists.
 */
using System.Collections.Generic;
using UnityEngine;
using Match3Engine.Core.EventSystem;
using Match3Engine.Utility.Navigation;

namespace Match3Engine 
{
	public interface IExplodeLogic : IEventHandler, System.IComparable<IExplodeLogic>
	{
		#region public properties
		int Priority { get; }
		#endregion


		#region public methods
		void SetupLineExplodeLogic(ILineExploder exploder);
		void ProcessBombLogic(int[,] explosionMap, int explosionX, int explosionY);
		void ProcessLineExplodeLogic(ILineExploder exploder);
		void ProcessRainbowLogic(List<Slot> conditionSlots, List<Slot> targetSlots);
		#endregion
	}
}

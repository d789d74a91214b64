/*
 * Match logic handlers carry a settable Priority, compare with one another, and process a list of
 * chips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Match3Engine.Core.EventSystem;

namespace Match3Engine
{
	public interface IMatchLogic : IEventHandler, IComparable<IMatchLogic>
	{
		#region public properties
		int Priority { get; set; }
		#endregion

		#region public voids
		void ProcessLogic(List<Chip> chips);
		#endregion
	}
}

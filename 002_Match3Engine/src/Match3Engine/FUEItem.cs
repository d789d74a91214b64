/*
 * Tutorial cutscene node holding per-level tutorial steps under one key; GetMechanic returns the
 * mechanic of the first step whose condition matches both the match-3 type and its key string.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Cutscene;

namespace Match3Engine
{
	namespace FUE
	{
		public class FUEItem : Assets.Scripts.Cutscene.Node
		{
			public string key;
			public List<FUELevel> steps = new List<FUELevel>();
			public bool shouldRepeat;

			public FUEMechanic GetMechanic(Match3Type match3Type, string match3TypeKey)
			{
				return steps.Find(x=> x.condition.match3Type == match3Type && x.condition.match3TypeKey == match3TypeKey).mechanic;
			}
		}
	}
}

/*
 * A finish condition whose Wait yields nothing and completes immediately.
 */
using System;
using System.Collections;

namespace Match3Engine.FUE
{
	[Serializable]
	public class FUEEmptyCondition : FUECondition
	{
		public override IEnumerator Wait()
		{
			yield break;
		}
	}
}

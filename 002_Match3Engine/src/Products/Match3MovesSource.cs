/*
 * Product source that grants match-3 moves. Depending on canContinueSession, it either resumes a
 * halted session or adds extra moves to a running one. Its balance is always 0.
 */
using Match3Engine;
using UnityEngine;

namespace Products
{
	[CreateAssetMenu(menuName = "Products/Sources/Match3MovesSource")]
	public class Match3MovesSource : ProductSource
	{
		[SerializeField]
		protected AssetBundleGameObject m_Prefab;
		
		public bool canContinueSession = true;
		
		public override UIBaseProduct GetUI()
		{
			GameObject source = m_Prefab.GetSource();
			if ((bool)source)
			{
				return source.GetComponent<UIBaseProduct>();
			}
			GameObject resource = ResourceManager.GetResource<GameObject>("RewardPrefabs", m_Prefab.name);
			if ((bool)resource)
			{
				return resource.GetComponent<UIBaseProduct>();
			}
			return null;
		}
		
		public override void DoAction(int count)
		{
			// On the continue path, the grant is dropped silently when there is no
			// SessionAssistant. Otherwise the moves are added, and the session resumes only if the
			// total is positive: 0 + 5 = 5 resumes, but 0 + 0 stays 0 and does not.
			if (canContinueSession)
			{
				if (!MonoSingleton<SessionAssistant>.HasInstance)
				{
					return;
				}
				MonoSingleton<SessionAssistant>.Instance.MovesCount += count;
				if (MonoSingleton<SessionAssistant>.Instance.MovesCount > 0)
				{
					MonoSingleton<SessionAssistant>.Instance.ContinueSession();
				}
			}
			else
			{
				MonoSingleton<SessionAssistant>.Instance.AddExtraMoves(count);
			}
		}
		public override int GetProductBalance()
		{
			return 0;
		}
	}
}

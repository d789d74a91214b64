/*
 * Product source that adds time to the match-3 session and resumes the session when time remains.
 * Its balance is always 0.
 */
using UnityEngine;

namespace Products
{
	[CreateAssetMenuAttribute(menuName = "Products/Sources/Match3TimeSource")]
	public class Match3TimeSource : ProductSource
	{
		[SerializeField]
		protected AssetBundleGameObject m_Prefab;
		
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
		
		/// <summary>
		/// count is added as a float: 0 left plus 15 gives 15 and resumes the session, while a
		/// count of 0 with nothing left stays 0 and does not.
		/// </summary>
		public override void DoAction(int count)
		{
			MonoSingleton<Match3Engine.SessionAssistant>.Instance.TimeLeft += (float)count;
			if (MonoSingleton<Match3Engine.SessionAssistant>.Instance.TimeLeft > 0f)
			{
				MonoSingleton<Match3Engine.SessionAssistant>.Instance.ContinueSession();
			}
		}
		public override int GetProductBalance()
		{
			return 0;
		}
	}
}

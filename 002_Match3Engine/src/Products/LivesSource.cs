/*
 * Product source for standard lives. Granting adds hearts through GameController, the balance is
 * the current lives amount, and CanBeDone refuses while the hearts limit is reached.
 */
using UnityEngine;

namespace Products
{
	[CreateAssetMenu(menuName = "Products/Sources/LivesSource")]
	public class LivesSource : ProductSource
	{
		[SerializeField]
		protected AssetBundleGameObject m_Prefab;
		
		public override UIBaseProduct GetUI()
		{
			
			UIBaseProduct result = m_Prefab.GetSource().GetComponent<UIBaseProduct>();
			
			if (result == null)
			{
				return null;
			}
			
			return result;
		}
		
		public override void DoAction(int count)
		{
			MonoSingleton<GameController>.Instance.AddHearts<StandardLives>(count);
		}
		
		/// <summary>
		/// Has a side effect when it refuses: it opens the LivesFullPopup window before returning
		/// false. A call made only as a check still shows the popup.
		/// </summary>
		public override bool CanBeDone()
		{
			if (MonoSingleton<GameController>.Instance.IsHeartsLimitReached<StandardLives>())
			{
				UILivesFullPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UILivesFullPopup>("LivesFullPopup");
				window.OpenWindow();
				
				return false;
			}
			
			return base.CanBeDone();
		}
		
		public override int GetProductBalance()
		{
			return MonoSingleton<GameController>.Instance.GetLivesAmount<StandardLives>();
		}
	}
}

/*
 * Base class for editor palette tools. Awake hooks the attached Button so a click makes this the
 * controller's current tool. The hover methods gray the Image while selected and restore the color
 * captured in Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Match3Engine.Creator
{
	public abstract class BaseCreatorAction : MonoBehaviour
	{
		private Image sprite;

		private Color defaultColor;

		private bool isActive;

		/// <summary>
		/// Runs after Awake, so the original Image color is captured before any hover change.
		/// </summary>
		private void Start()
		{
			sprite = GetComponent<Image>();
			if (sprite != null)
			{
				defaultColor = sprite.color;
			}
			isActive = false;
		}

		public abstract void DoAction(CreatorSlot slot);

		public virtual void ActiveHover()
		{
			if (sprite != null)
			{
				sprite.color = Color.gray;
			}
			isActive = true;
		}

		public virtual void DisActiveHover()
		{
			if (sprite != null)
			{
				sprite.color = defaultColor;
			}
			isActive = false;
		}

		protected virtual void Awake()
		{
			// Throws if the GameObject has no Button component.
			GetComponent<Button>().onClick.AddListener(SetAction);
		}

		protected virtual void SetAction()
		{
			CreatorControlAssistant.Instance.SetDelegate(this);
		}
	}
}

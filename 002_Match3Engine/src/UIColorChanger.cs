/*
 * Tints every assigned image with one of two colours: index 0 when active, index 1 when not. The
 * editor Reset and FillData collect child images, and the SetColor menu item reapplies the stored
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIColorChanger : MonoBehaviour
{
	[SerializeField] private Image[] _images;
	[SerializeField] private bool _isActive;
	[SerializeField] private Color[] _colors = new Color[2];
	
	public void SetColor(bool isActive)
	{
		_isActive = isActive;
		
		if (isActive)
		{
			SwichColor(0);
		}
		else
		{
			SwichColor(1);
		}
	}

	public void SwichColor(int index)
	{
		foreach (var img in _images)
		{
			img.color = _colors[index];
		}
	}
	
	#region Editor 

		[ContextMenu("FillData")]
		public void FillData()
		{
			_images = null;
			_images = GetComponentsInChildren<Image>();
		}
		
		[ContextMenu("SetColor")]
		private void SetColor()
		{
			SetColor(_isActive);
		}

		private void Reset()
		{
			FillData();
		}
		
		#endregion
}

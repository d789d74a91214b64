using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Window that overrides the escape press with an empty method, so escape does nothing here.
/// </summary>
public class UIWaitBackground : UIBaseWindow
{
	public override void TryCloseWindowByEscapeButton()
	{
		
	}
}

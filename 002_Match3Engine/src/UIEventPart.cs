/*
 * Attaches an event's UI windows as children of existing main-UI windows, as described by the
 * serialized Parts list. On init it builds children for every parent that exists now. It also
 * listens for windows added later so their parts are built too. AutoOpen and AutoClose link a
 * child's open or close to its parent's. Unsubscribing removes those links; ending the event also
 * removes the child windows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UIEventPart : EventPart
{
	[SerializeField]
	protected List<UIEventWindowInfo> m_Parts = new List<UIEventWindowInfo>();

	public List<UIEventWindowInfo> Parts => m_Parts;

	public override void OnInit()
	{
		// Parents that are missing now are skipped here and picked up later by the OnWindowAdded
		// handler.
		CreateEventWindows(m_Parts);
		UIMainController.OnWindowAdded += AddUIToWindows;
	}

	protected override void OnDisable()
	{
		// The static event is only detached while a UIMainController instance still exists.
		if (MonoSingleton<UIMainController>.HasInstance)
			UIMainController.OnWindowAdded -= AddUIToWindows;
	}

	public virtual void AddUIToWindows(string windowId)
	{
		// Only parts that target the newly added window are built, so parts whose parents already
		// exist are not built again.
		var eventParts = m_Parts.FindAll(x => x.WindowId == windowId);
		CreateEventWindows(eventParts);
	}

	protected virtual void CreateEventWindows(List<UIEventWindowInfo> parts)
	{
		for (int i = 0; i < parts.Count; i++)
		{
			var part = parts[i];
			var parentWindow = UIMainController.Instance.GetWindow(part.WindowId);
			if (!parentWindow) continue;

			for (int j = 0; j < part.Windows.Count; j++)
			{
				var window = part.Windows[j];
				// RootId, Sibling and Active decide where under the parent the child goes and
				// whether it starts active.
				var eventWindow = parentWindow.AddChildWindow(window, part.RootId, window.Sibling, part.Active);
				eventWindow.Init(EventItem);

				if (part.AutoOpen)
				{
					parentWindow.OnWindowOpen += eventWindow.OpenWindow;
				}

				if (part.AutoClose)
				{
					parentWindow.OnWindowClosed += eventWindow.CloseWindow;
				}
			}
		}
	}

	/// <summary>
	/// Detaches the auto open and close handlers but keeps the child windows; EndEvent does the
	/// same and also removes them.
	/// </summary>
	public void UnsubscribeEventWindows()
	{
		for (int i = 0; i < Parts.Count; i++)
		{
			var part = Parts[i];
			var parentWindow = UIMainController.Instance.GetWindow(part.WindowId);
			if (!parentWindow) continue;

			for (int j = 0; j < part.Windows.Count; j++)
			{
				var windowName = part.Windows[j].nameId;
				// Children are found again by nameId, so a child whose name does not match keeps
				// its handlers.
				var eventWindow = parentWindow.GetChildWindow<UIBaseWindow>(windowName);
				if (!eventWindow) continue;

				if (part.AutoOpen)
				{
					parentWindow.OnWindowOpen -= eventWindow.OpenWindow;
				}

				if (part.AutoClose)
				{
					parentWindow.OnWindowClosed -= eventWindow.CloseWindow;
				}
			}
		}
	}

	public override void EndEvent()
	{
		base.EndEvent();

		for (int i = 0; i < Parts.Count; i++)
		{
			var part = Parts[i];
			var parentWindow = UIMainController.Instance.GetWindow(part.WindowId);
			if (!parentWindow) continue;

			for (int j = 0; j < part.Windows.Count; j++)
			{
				var windowName = part.Windows[j].nameId;
				var eventWindow = parentWindow.GetChildWindow<UIBaseWindow>(windowName);
				if (!eventWindow) continue;

				if (part.AutoOpen)
				{
					parentWindow.OnWindowOpen -= eventWindow.OpenWindow;
				}

				if (part.AutoClose)
				{
					parentWindow.OnWindowClosed -= eventWindow.CloseWindow;
				}

				// Handlers are detached before removal so the parent no longer calls into the
				// removed child.
				parentWindow.RemoveChildWindow(eventWindow);
			}
		}
	}
}

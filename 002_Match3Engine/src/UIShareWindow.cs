/*
 * Base share window. SetData stores the content before opening. OpenWindow and the escape press
 * call the base behaviour and then the OnOpenWindow or OnCloseWindow hook that subclasses
 * override. The share buttons pass the stored content to SharingManager, and both result callbacks
 * end in OnCloseWindow.
 */
using Facebook.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UIShareWindow : UIBaseWindow
{
	public Image mainImage;

	[HideInInspector] public string title;
	[HideInInspector] public string subject;
	[HideInInspector] public string body;
	[HideInInspector] public string path;
	[HideInInspector] public Texture2D texture;

	public override void OpenWindow()
	{
		base.OpenWindow();
		// The hook runs after the base opening, so overrides see the window already opened.
		OnOpenWindow();
	}

	public override void TryCloseWindowByEscapeButton()
	{
		base.TryCloseWindowByEscapeButton();
		// The close hook runs after the base escape handling.
		OnCloseWindow();
	}

	/// <summary>
	/// Only stores the values; nothing is shown until the window opens. The texture may be omitted.
	/// </summary>
	public virtual void SetData(string title, string subject, string body, string path, Texture2D texture = null)
	{
		this.title = title;
		this.subject = subject;
		this.body = body;
		this.path = path;
		this.texture = texture;
	}

	protected virtual void OnOpenWindow()
	{
	}

	protected virtual void OnCloseWindow()
	{
	}

	public virtual void OnShareButtonAction()
	{
		// The generic share does not use texture; only the Facebook post passes it.
		SharingManager.Instance.Share(title, subject, body, path, OnShareCallback);
	}

	public virtual void OnPostToFacebookButtonAction()
	{
		SharingManager.Instance.PostToFaceBook(title, body, path, texture, OnPostToFacebookCallback);
	}

	protected virtual void OnShareCallback()
	{
		OnCloseWindow();
	}

	/// <summary>
	/// The Graph result is not inspected; any outcome closes through the hook.
	/// </summary>
	protected virtual void OnPostToFacebookCallback(IGraphResult result)
	{
		OnCloseWindow();
	}
}

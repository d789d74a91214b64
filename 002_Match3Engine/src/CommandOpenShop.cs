/*
 * Undoable command with id "OpenShop". Execute shows the back button and the container, then
 * refreshes the container through UpdateContainer while it is active. Undo leaves the back button
 * on.
 */
using UnityEngine;

/// <summary>
/// Journal command that shows the shop container and back button, and hides the container on
/// Undo.
/// </summary>
public class CommandOpenShop : ICommand
{
    private Transform _backButton;

    private UIShopTypeContainer _shopTypeContainer;

    /// <summary>
    /// Only stored and read back; Execute and Undo do not check it.
    /// </summary>
    private bool _locked;

    public CommandOpenShop(UIShopTypeContainer shopTypeContainer, Transform backButton)
    {
        _shopTypeContainer = shopTypeContainer;
        _backButton = backButton;
    }

    public string ID
    {
        get { return "OpenShop"; }
    }

    public void Execute()
    {
        _backButton.gameObject.SetActive(true);
        _shopTypeContainer.gameObject.SetActive(true);
        _shopTypeContainer.UpdateContainer();
    }

    public void Undo()
    {
        _shopTypeContainer.gameObject.SetActive(false);
    }

    public void Lock()
    {
        _locked = true;
    }

    public void Unlock()
    {
        _locked = false;
    }

    public bool IsLocked()
    {
        return _locked;
    }
}

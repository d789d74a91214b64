/*
 * Lets the player compare a local and a server save, with one panel shown at a time together with
 * its level and coin texts. Closing clears every listener from selectButton and blanks both
 * panels' texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAskForSavesResolvePopup : UIPopupWindow
{
    public Button selectButton;

    public GameObject SavePanelServer;
    public GameObject SavePanelLocal;

    public TMPro.TMP_Text askedQuestion;

    [Header("Local save data")]
    public TMPro.TMP_Text localLevelText;
    public TMPro.TMP_Text localCoinsText;

    [Header("Server save data")]
    public TMPro.TMP_Text serverLevelText;
    public TMPro.TMP_Text serverCoinsText;

    /// <summary>
    /// Showing one panel always hides the other. The text parameters default to empty, so a call
    /// that hides a panel also blanks its labels.
    /// </summary>
    public void ActivateSavePanelServer(bool state, string coinsText = "", string levelText = "")
    {
        SavePanelServer.SetActive(state);
        SavePanelLocal.SetActive(!state);

        serverCoinsText.text = coinsText;
        serverLevelText.text = levelText;
    }

    public void ActivateSavePanelLocal(bool state, string coinsText = "", string levelText = "")
    {
        SavePanelLocal.SetActive(state);
        SavePanelServer.SetActive(!state);

        localCoinsText.text = coinsText;
        localLevelText.text = levelText;
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // Removing listeners here means handlers added for this opening do not run again on the
        // next one.
        selectButton.onClick.RemoveAllListeners();
        // Traced in order: the first call shows the server panel and the second hides it again, so
        // after closing the local panel is active, the server panel is hidden and all four texts
        // are empty.
        ActivateSavePanelLocal(false, string.Empty, string.Empty);
        ActivateSavePanelServer(false, string.Empty, string.Empty);
    }
}

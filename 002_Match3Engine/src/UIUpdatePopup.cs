/*
 * Update prompt popup: a soft update offers a skip button, a hard update offers an exit button
 * instead, and the update button opens the store page. On open, the layout depends on whether the
 * character animation has skeleton data assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class UIUpdatePopup : UIPopupWindow
{
    public enum UpdateType
    {
        SoftUpdate,
        HardUpdate,
    }

    public Button skipButton;
    public Button exitButton;
    public UpdateType updateType;
    public SkeletonGraphic characterAnim;
    [SerializeField] private RectTransform textBlock;
    [SerializeField] private RectTransform bottomBlock;
    [SerializeField] private Vector3 defaultTextBlockPosition;
    [SerializeField] private Vector3 additionalTextBlockPosition;
    [SerializeField] private Vector3 buttonsBlockPosition;

    public override void OpenWindow()
    {
        base.OpenWindow();

        switch (updateType)
        {
            case UpdateType.SoftUpdate:
                skipButton.gameObject.SetActive(true);
                exitButton.gameObject.SetActive(false);
                break;
            case UpdateType.HardUpdate:
                skipButton.gameObject.SetActive(false);
                exitButton.gameObject.SetActive(true);
                break;
            // Any other value leaves both buttons as they were.
            default:
                break;
        }

        SetPopupCondition();
    }

    public void UpdateButtonAction()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.jaldator.zooisland");
    }

    public void ExitButtonAction()
    {
        Application.Quit();
    }

    public void SkipButtonAction()
    {
        // Skipping closes the popup with an Accepted callback type.
        CloseWindow(new PopupCallbackParameters(){CallbackType = PopupCallbackType.Accepted});
    }

    private void SetPopupCondition()
    {
        // Without skeleton data the character is hidden, the text takes its default position, and
        // the buttons are centred horizontally at the configured height, with x and z forced to 0.
        // With skeleton data the alternate text position and the full button position apply.
        if (characterAnim.SkeletonDataAsset == null)
        {
            textBlock.transform.localPosition = defaultTextBlockPosition;
            bottomBlock.transform.localPosition = new Vector3(0f, buttonsBlockPosition.y, 0f);

            characterAnim.gameObject.SetActive(false);
        }
        else
        {
            characterAnim.gameObject.SetActive(true);

            textBlock.transform.localPosition = additionalTextBlockPosition;
            bottomBlock.transform.localPosition = buttonsBlockPosition;
        }
    }
}

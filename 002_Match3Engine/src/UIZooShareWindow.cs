/*
 * Share window that captures a screenshot of chosen layers together with the UI and shows it
 * before sharing. Submitting hides the buttons and runs ScreenShotCoroutine. That coroutine moves
 * the main canvas onto the main camera, narrows the camera to screenShotLayers, captures through
 * SharingManager and then restores each changed setting. Closing, by escape or decline, hides the
 * three animated blocks and brings back the game UI's HUD.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using UnityEngine.Events;

public class UIZooShareWindow : UIShareWindow
{
    public UITweenMoveAnimation buttonsBlockTrans;
    public UITweenMoveAnimation logoBlockTrans;
    public UITweenMoveAnimation windowBlockTrans;
    public TMP_Text titleText;
    public UnityAction onCaptureScreenShot = null;
    public GameObject bg;
    public GameObject sharingButton;
    public GameObject sharingToFacebookButton;

    // These layers will be rendered on a screenshot
    public LayerMask screenShotLayers;
    public int maxCameraSortOrder = 100;

    public override void OpenWindow()
    {
        // The background stays hidden until a screenshot has been taken.
        bg.SetActive(false);
        base.OpenWindow();
        this.OnOpenWindow();
        GameSettings settings = MonoSingleton<GameController>.Instance.GameSettings;
        // Each share button appears only if its flag in GameSettings is on.
        sharingButton.SetActive(settings.sharingSettings.enableShare);
        sharingToFacebookButton.SetActive(settings.sharingSettings.enableFBShare);
    }

    public override void TryCloseWindowByEscapeButton()
    {
        this.OnCloseWindow();
    }

    protected override void OnOpenWindow()
    {
        this.buttonsBlockTrans.gameObject.SetActive(true);
        this.buttonsBlockTrans.ShowElement(UIAnimationMode.Immediate);
    }

    public override void OnShareButtonAction()
    {
        base.OnShareButtonAction();

        TrackShareData metric = new TrackShareData
        {
            type = "app",
            screenSource = "game_ui",
            triggeredBy = "user"
        };
        MonoSingleton<AnalyticsController>.Instance.TrackShare(metric);
    }

    protected override void OnCloseWindow()
    {
        this.logoBlockTrans.HideElement(UIAnimationMode.Default);
        this.buttonsBlockTrans.HideElement(UIAnimationMode.Immediate);
        this.windowBlockTrans.HideElement(UIAnimationMode.Immediate);
        MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>(UIConstants.WINDOW_GAME_UI).ShowHUD();
        base.CloseWindow();
    }

    public virtual void OnSubmitButtonAction()
    {
        this.buttonsBlockTrans.HideElement(UIAnimationMode.Immediate);
        StartCoroutine(this.ScreenShotCoroutine());
    }

    public virtual void OnDeclineButtonAction()
    {
        this.OnCloseWindow();
    }

    protected virtual IEnumerator ScreenShotCoroutine()
    {
        this.logoBlockTrans.ShowElement(UIAnimationMode.Immediate);
        this.buttonsBlockTrans.HideElement(UIAnimationMode.Immediate);
        this.buttonsBlockTrans.gameObject.SetActive(false);
        Canvas canvas = MonoSingleton<UIMainController>.Instance.GetMainCanvas();
        // Canvas and camera state is cached here so it can be put back once the capture finishes.
        RenderMode cashedRenderMode = canvas.renderMode;
        Camera cashedCamera = canvas.worldCamera;
        int cashedSortingOrder = canvas.sortingOrder;
        int cashedCullingMask = CameraController.Instance.MainCamera.cullingMask;

        // In screen-space-camera mode the canvas is drawn by the main camera, so UI on the chosen
        // layers is captured with the scene.
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = CameraController.Instance.MainCamera;
        CameraController.Instance.MainCamera.cullingMask = screenShotLayers.value;
        canvas.sortingOrder = maxCameraSortOrder;
        // Invoked after the switch and before the capture.
        EventHelper.SafeCall(onCaptureScreenShot);

        // Waits for the capture; its callback stores the result in the inherited texture field,
        // which the sprite below needs.
        yield return StartCoroutine(MonoSingleton<SharingManager>.Instance.GetScreenShot(path, canvas.worldCamera, true,
                                                                                (result) => { texture = result; }));

        canvas.renderMode = cashedRenderMode;
        // The culling mask is restored before worldCamera is reset, while worldCamera still points
        // to the main camera whose mask was changed.
        canvas.worldCamera.cullingMask = cashedCullingMask;
        canvas.worldCamera = cashedCamera;
        canvas.sortingOrder = cashedSortingOrder;

        // Uses the whole texture with a centred pivot at 100 pixels per unit.
        this.mainImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one * 0.5f, 100);
        this.logoBlockTrans.HideElement(UIAnimationMode.Immediate);
        this.windowBlockTrans.ShowElement(UIAnimationMode.Default);
        this.bg.SetActive(true);
    }
}

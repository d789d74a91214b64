/*
 * Reacts to clicks and long presses on a building's trigger collider. A click spawns a particle
 * prefab, plays each assigned click animation and forwards the event to the target building and
 * the optional modifier. The spawn is rate-limited by a flag that a coroutine clears after
 * maxClickDuration. A long press on a building whose parent is customizable shows the press arrow
 * after 0.25 s; after 1.15 s it hides the arrow and starts customization. A break press hides the
 * arrow. Press reactions are skipped while the cutscene action manager is running.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class BuildingInteract : InteractableObject3D
{
    [SerializeField] private GameObject GO;

    [SerializeField] private Transform particlesAnchor;

    public BuildingGameObject targetBuilding;

    public BuildingAnimation[] buildingAnimations;

    public Transform arrowIconAttachPoint;

    public BuildingInteractModifier modifier;

    bool delayCreate = true;

    public override void OnClick(PointerEventData eventData)
    {
        base.OnClick(eventData);

        CreateEffect();

        foreach (var animation in buildingAnimations) {
            if (animation != null) {
                animation.AnimateClick();
            }
        }

        if (targetBuilding != null) {
            targetBuilding.OnBuildingClick(eventData);
        }

        if (modifier != null) {
            modifier.StartInteract();
        }
    }

    void CreateEffect()
    {
        // delayCreate is false from a spawn until DelayEffect finishes, so repeated clicks within
        // maxClickDuration do not stack effects.
        if (delayCreate && GO != null) {
            var created = Instantiate(GO);
            created.transform.parent = transform;
            if (particlesAnchor == null) {
                created.transform.localPosition = new Vector3(0, 0, 0);
                print("<color=green>Particles Anchor is not assigned</color>");
            }
            else {
                // The anchor's local position becomes the effect's local position under this
                // transform.
                created.transform.localPosition = new Vector3(particlesAnchor.localPosition.x,
                    particlesAnchor.localPosition.y, particlesAnchor.localPosition.z);
            }
            delayCreate = false;
            StartCoroutine(DelayEffect());
        }
    }

    IEnumerator DelayEffect()
    {
        yield return new WaitForSeconds(maxClickDuration);
        delayCreate = true;
    }

    public override void OnPress(PointerEventData eventData, float pressDuration)
    {
        base.OnPress(eventData, pressDuration);

        if (Assets.Scripts.Cutscene.ActionManager.Instance.IsRunning) {
            return;
        }

        if (targetBuilding == null) {
            return;
        }

        if (targetBuilding.Parent != null && targetBuilding.Parent.IsCustomizable()) {

            // The larger threshold is tested first. A 0.5 s press only shows the arrow, while a
            // 1.2 s press hides it and starts customization.
            if (pressDuration > 1.15f) {
                UIGameWindow uiGameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
                uiGameWindow.iconsContainer.HidePressArrow(this);
                targetBuilding.Parent.StartBuildingCustomize();

            } else if (pressDuration > 0.25f) {
                UIGameWindow uiGameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
                uiGameWindow.iconsContainer.ShowPressArrow(this);
            }
        }
    }

    public override void OnBreakPress(PointerEventData eventData)
    {
        base.OnBreakPress(eventData);
        
        if (targetBuilding == null) {
            return;
        }

        if (targetBuilding.Parent != null && targetBuilding.Parent.IsCustomizable()) {
            UIGameWindow uiGameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
            uiGameWindow.iconsContainer.HidePressArrow(this);
        }
    }
}

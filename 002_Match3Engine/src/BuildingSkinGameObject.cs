/*
 * Shows one of three assigned child objects to match a building state. Building shows the building
 * object, WaitingForButton shows the waiting object, and every other state shows the build object.
 * Unassigned objects are skipped instead of throwing.
 */
using UnityEngine;

public class BuildingSkinGameObject : MonoBehaviour
{
    public GameObject goBuildingState;
    public GameObject goWaitingForButtonState;
    public GameObject goBuildState;

    public void UpdateByState(Building.State buildingState)
    {
        switch (buildingState) {
            case Building.State.Building:
                // Each branch turns the other two objects off before turning its own on.
                SetActiveSafely(goWaitingForButtonState, false);
                SetActiveSafely(goBuildState, false);
                SetActiveSafely(goBuildingState, true);
                break;

            case Building.State.WaitingForButton:
                SetActiveSafely(goBuildingState, false);
                SetActiveSafely(goBuildState, false);
                SetActiveSafely(goWaitingForButtonState, true);
                break;

            // Every state other than Building and WaitingForButton falls through to the build
            // object.
            default:
                SetActiveSafely(goBuildingState, false);
                SetActiveSafely(goWaitingForButtonState, false);
                SetActiveSafely(goBuildState, true);
                break;
        }
    }

    private void SetActiveSafely(GameObject go, bool value)
    {
        if (go != null) {
            go.SetActive(value);
        }
    }
}

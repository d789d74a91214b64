/*
 * Arrow icon that follows a building's interaction point. Its images light up one more per stage
 * and then all switch off, repeating for as long as the icon updates.
 */
using UnityEngine;

public class UIBuildingArrowIcon : UIMapAttachedElement
{
    [SerializeField]
    private GameObject[] _images;

    [SerializeField]
    private float _stageDuaration;

    private float _startTime;

    private BuildingInteract _buidlingInteract;

    public void AttachToBuildingInteract(BuildingInteract buildingInteract)
    {
        // Re-attaching the same building returns early, so the stage timer is not restarted.
        if (_buidlingInteract == buildingInteract)
            return;

        gameObject.SetActive(true);
        _startTime = Time.time;
        _buidlingInteract = buildingInteract;
        Transform iconAttachPoint = _buidlingInteract.arrowIconAttachPoint;
        // Without a dedicated attach point, the icon follows the building transform offset by its
        // BoxCollider center.
        if (iconAttachPoint != null)
            SetTarget(_buidlingInteract.arrowIconAttachPoint);
        else
            SetTarget(_buidlingInteract.transform, _buidlingInteract.GetComponent<BoxCollider>().center);
        
        UpdateState();
    }

    public void DetachIcon()
    {
        gameObject.SetActive(false);
        _buidlingInteract = null;
    }

    protected override void UpdateState()
    {
        base.UpdateState();

        float timeDelta = Time.time - _startTime;
        float passedTimeInStages = timeDelta / _stageDuaration;
        // The cycle has Length + 1 stages, one of them showing no image. Example: 3 images with
        // 0.5 s stages at 1.2 s elapsed gives floor(2.4) % 4 = 2 images shown, and at 2.0 s it
        // gives 4 % 4 = 0.
        int visibleImagesCount = Mathf.FloorToInt(passedTimeInStages) % (_images.Length + 1);

        for (int i = 0; i < _images.Length; i++)
        {
            _images[i].gameObject.SetActive(i < visibleImagesCount);
        }
    }
}

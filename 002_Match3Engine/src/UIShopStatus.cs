/*
 * Panel for one shop status. SetStatus shows the panel and clones the given icon under position as
 * its last sibling; disabling the panel hides it and destroys that clone.
 */
using Shop;
using UnityEngine;
using UnityEngine.UI;

public class UIShopStatus : MonoBehaviour
{
    public Transform position;
    public Shop.Status status;
    public Image back;
    private Transform icon;

    public void SetStatus(Status status, Transform icon)
    {
        this.gameObject.SetActive(true);
        this.icon = this.InstantiateClone(icon, position, Sibling.SetAsLastSibling);
        this.status = status;
    }
    
    private void OnDisable()
    {
        this.gameObject.SetActive(false);
        Destroy(icon.gameObject);
    }
}

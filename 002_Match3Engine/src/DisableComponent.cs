/*
 * Deactivates its own GameObject when the component first starts.
 */
using UnityEngine;

public class DisableComponent : MonoBehaviour
{
    private void Start()
    {
        gameObject.SetActive(false);
    }
}

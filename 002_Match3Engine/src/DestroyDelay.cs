/*
 * Destroys its GameObject delay seconds (default 3) after Start.
 */
using UnityEngine;

public class DestroyDelay : MonoBehaviour
{
    [SerializeField]
    private float delay = 3f;

    void Start()
    {
        Destroy(gameObject, delay);
    }
}

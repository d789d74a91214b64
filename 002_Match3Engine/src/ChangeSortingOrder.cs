/*
 * Raises the target canvas's sorting order by plusValue while this component is enabled and takes
 * it back off when disabled.
 */
using UnityEngine;

public class ChangeSortingOrder : MonoBehaviour {
    [SerializeField]
    private Canvas targetCanvas;
    [SerializeField]
    private int plusValue;

    private void OnEnable() {
        targetCanvas.sortingOrder += plusValue;
    }
    private void OnDisable() {
        targetCanvas.sortingOrder -= plusValue;
    }
}

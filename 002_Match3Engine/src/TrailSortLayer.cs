/*
 * Applies a sorting layer and order set in the inspector to this object's trail renderer at start.
 */
using UnityEngine;

public class TrailSortLayer : MonoBehaviour {

  public string sortingLayerName;
  public int sortingOrder = 0;

  void Start () {
    // An empty name falls back to the Particles layer, but a null name is kept.
    sortingLayerName = sortingLayerName == string.Empty ? "Particles" : sortingLayerName;
    SetTrailRenderer();
  }

  public void SetTrailRenderer() {
    TrailRenderer trail = GetComponent<TrailRenderer>();
    trail.sortingLayerName = sortingLayerName;
    trail.sortingOrder = sortingOrder;
  }
}

using UnityEngine;

/// <summary>
/// Meant to be added to prefabs on start, after instance. Adjusts sortingLayer to appropriate level
/// </summary>
public class SortingLayerAdjust : MonoBehaviour {
    public int sortingLayer= 1;
	void Start () {
        // Despite the field name, this sets sortingOrder within the current layer, not the sorting
        // layer.
        particleSystem.renderer.sortingOrder = sortingLayer;
        if (transform.childCount != 0) {
            // Only direct children are adjusted, and each one must have a ParticleSystem.
            foreach (Transform child in transform) {
                child.particleSystem.renderer.sortingOrder = sortingLayer;
            }
        }
	}
}

using UnityEngine;

/// <summary>
/// This should be on the glowing things on the ingredients shelf, it's a trigger GameObject
/// </summary>
public class BonusDrop : MonoBehaviour {

	/// <summary>
	/// Fires on every physics step an item stays inside, so OnShelf can be called many times.
	/// </summary>
	void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.layer == (int)Layers.Items)
        {
            Item item = other.gameObject.GetComponent<Item>();
            MainLogic.self.OnShelf(item);
        }
	}
}

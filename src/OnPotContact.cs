using UnityEngine;

public class OnPotContact : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == (int)Layers.Items)
        {
            // Objects on the Items layer are expected to carry an Item; without one, AddItem
            // receives null.
            MainLogic.self.AddItem(other.gameObject.GetComponent<Item>());
        }
    }
}

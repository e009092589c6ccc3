/*
 * Gives each ingredient entering this trigger a leftward velocity of four times the current game
 * speed.
 */
using UnityEngine;

public class FoodSlider : MonoBehaviour {
    void OnTriggerEnter2D(Collider2D other) {
		//Split ingredient won't slide.
        if (other.gameObject.layer == (int)Layers.Ingredients) {
            other.attachedRigidbody.velocity = new Vector2(-4 * MainLogic.self.speed,0);
        }
    }
}

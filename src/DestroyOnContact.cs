/*
 * A trigger that reports items entering it as fallen to the floor, with a splat sound, and
 * destroys any other object that enters.
 */
using UnityEngine;

public class DestroyOnContact : MonoBehaviour {
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == (int)Layers.Items)
        {
            AudioManager.Playsplat();
            MainLogic.self.OnFloor(other.gameObject);
        }
        else
        {
            GameObject.Destroy(other.gameObject);
        }
    }
}

/*
 * Reports items touching this trigger as on the floor on each physics step while they stay, unless
 * their body has a fixed angle.
 */
using UnityEngine;

public class FloorOnContact : MonoBehaviour {
	
	void OnTriggerStay2D(Collider2D other)
	{

		if (other.gameObject.layer == (int)Layers.Items && !other.gameObject.rigidbody2D.fixedAngle)
        {
            MainLogic.self.OnFloor(other.gameObject);
        }
	}
}

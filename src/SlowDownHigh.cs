/*
 * Checks non-kinematic ingredients inside this trigger each physics step for an upward speed above
 * one unit per second.
 */
using UnityEngine;

public class SlowDownHigh : MonoBehaviour
{
	private void OnTriggerStay2D(Collider2D other)
	{
		if (other.gameObject.layer == (int)Layers.Ingredients && !other.attachedRigidbody.isKinematic)
		{
			if (other.attachedRigidbody.velocity.y > 1f)
			{

			}
		}
	}
}

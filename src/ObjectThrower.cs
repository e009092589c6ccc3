/*
 * Hands each ingredient entering this trigger to MainLogic.ShouldLaunch, along with the last
 * character of this object's name.
 */
using UnityEngine;

public class ObjectThrower : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
		if (other.gameObject.layer == (int)Layers.Ingredients)
        {
            MainLogic.self.ShouldLaunch(other, name[name.Length - 1]);
        }
    }
}

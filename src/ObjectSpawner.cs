/*
 * Each frame, with roughly a 4% chance, spawns a random food prefab here at a random z rotation,
 * made kinematic.
 */
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
    public GameObject[] food;

    private void Update()
    {
        if (Random.value > 0.96f)
        {
            GameObject gm = (GameObject)Instantiate(food[Random.Range(0,food.Length)], transform.position, Quaternion.Euler(new Vector3(0f, 0f, Random.value * 360f)));
            gm.rigidbody2D.isKinematic = true;
        }
    }
}

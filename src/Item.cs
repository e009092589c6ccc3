/*
 * Pause saves a 2D physics body's velocity, spin and kinematic flag and then freezes it, and
 * Unpause puts them back, so Pause should come before each Unpause.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public string ItemName = "???";
    public bool Garbage;
    public bool Bonus;
    public bool Grabbed;
    public bool Thrown;

    Rigidbody2D rb;
    Vector2 vel;
    bool isKinematic;
    float aVel;

    // Use this for initialization
    public void Start()
    {
        // Until Start has run, or when no body is attached, rb is null and both Pause and Unpause
        // return without doing anything.
        rb = GetComponent<Rigidbody2D>();
    }

    public void Pause()
    {
        if (rb == null) return;
        vel = rb.velocity;
        aVel = rb.angularVelocity;
        rb.velocity = Vector3.zero;
        isKinematic = rb.isKinematic;
        rb.isKinematic = true;

    }

    public void Unpause()
    {
        if (rb == null) return;
        rb.isKinematic = isKinematic;
        rb.velocity = vel;
        rb.angularVelocity = aVel;
    }
}

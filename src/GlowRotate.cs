using UnityEngine;

public class GlowRotate : MonoBehaviour {
    private const float speed = -50;
	
	// Update is called once per frame
	void Update () {
        // Uses real time, so it keeps turning while timeScale is zero; it spins at 50 degrees per
        // second.
        transform.localRotation = Quaternion.Euler(0f, 0f, Time.realtimeSinceStartup * speed);
	}
}

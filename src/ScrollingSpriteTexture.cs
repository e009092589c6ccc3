/*
 * While unpaused, scrolls the main texture sideways at 14 times MainLogic's speed per second.
 */
using UnityEngine;

public class ScrollingSpriteTexture : MonoBehaviour
{
    private void Update()
    {
        if (!MainLogic.self.Paused)
        {
            renderer.material.SetTextureOffset("_MainTex", new Vector2(Time.time * 14f * MainLogic.self.speed, 0f));
        }
    }
}

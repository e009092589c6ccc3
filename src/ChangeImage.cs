/*
 * Swaps the UI Image's sprite to the frame at the given index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeImage : MonoBehaviour {
    public Sprite[] frames;
    public void ChangeSprite(int index)
    {
        transform.GetComponent<Image>().sprite = frames[index];
    }
}

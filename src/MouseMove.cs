using UnityEngine;

// The object containing this script should be at the same GameOPbject depth as its Rigidbody2d
// Note that in the case of IceCream, this script is on the text of the ingredient.
// Although the text of the item still has a collider, one should also remember that the item always has a rigidbody2d. Hence they behave like couples and always choose each other!
public class MouseMove : MonoBehaviour {
    private Vector3 handleToOriginVector;

    public bool isDragging;

    void OnMouseDown()
    {
        // Stores the offset from the touch to the root so dragging keeps it, instead of snapping
        // the root to the pointer.
        handleToOriginVector = transform.root.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
        isDragging = true;
    }
    void OnMouseDrag()
    {
        // Moves the whole root object; z follows the camera conversion plus the stored offset.
        transform.root.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) + handleToOriginVector;
    }
	void OnMouseUp()
    {
        isDragging = false;
	}
}

/*
 * Spins the veggie marker each frame while the cook state is Veggie. A left click that is not over
 * UI freezes it and hands off to the quick-time event.
 */
using UnityEngine;

public class VeggieMarkerRotate : MonoBehaviour
{
    public float rotateSpeed;

    public bool stopRotate;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && !GameManager.instance.IsMouseHoverUI())
        {
            if(GameManager.instance.cookState == CookState.Veggie)
            {
                stopRotate = true;

                GameManager.instance.ExecuteQTE();
            }
        }

        else if(GameManager.instance.cookState == CookState.Veggie)
        {
            if (!stopRotate)
            {
                // Turns rotateSpeed degrees per frame, so the spin rate depends on the frame rate.
                transform.Rotate(Vector3.forward * rotateSpeed);
            }
        }
    }
}

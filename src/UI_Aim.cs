using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Touch-look pad: while a finger drags on it, canMouseLook is true and xDelta/yDelta hold this
/// frame's drag in pixels. Readers use them in Update; they are cleared in LateUpdate, so a finger
/// that stops moving gives zero deltas.
/// </summary>
public class UI_Aim : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public static bool canMouseLook;
    public static float xDelta;
    public static float yDelta;

    public CameraRig cameraRig;

    public void OnBeginDrag(PointerEventData eventData)
    {
        canMouseLook = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        canMouseLook = true;
        xDelta = eventData.delta.x;
        yDelta = eventData.delta.y;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        StopLook();
    }

    void LateUpdate()
    {
        xDelta = 0f;
        yDelta = 0f;
    }

    // A pad hidden or removed in the middle of a drag gets no OnEndDrag.
    void OnDisable()
    {
        StopLook();
    }

    void StopLook()
    {
        canMouseLook = false;
        xDelta = 0f;
        yDelta = 0f;
    }
}

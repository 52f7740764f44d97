/*
 * Rotates a chosen object when the pointer is dragged over this UI element. Each drag callback
 * stores the event and runs one update, which adds the scaled pointer delta to a running total and
 * writes that total as the object's Euler angles. A separate method casts a ray from the main
 * camera through the mouse and draws debug lines for what it hits.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragHandler : MonoBehaviour,IDragHandler,IBeginDragHandler, IEndDragHandler
{

    public GameObject rotateObject;
        PointerEventData myData;

    [Header("-----Mouse Position---")]
    public LayerMask layerHit;
    Ray ray;
    RaycastHit hit;
    public Vector2 deltaOfPointer = Vector2.zero;

    [Range(1, 20)]
    public float speed = 1;
    public void OnDrag(PointerEventData Data)
    {
        myData = Data;
        OnDragUpdate();
    }
    public void OnBeginDrag(PointerEventData Data)
    {
        myData = Data;
        OnDragUpdate();
    }
    public void OnEndDrag(PointerEventData Data)
    {
        myData = Data;
        OnDragUpdate();
    }

    void OnDragUpdate()
    {
        if (rotateObject && myData != null)
        {
            // The total is never reset, so rotation carries over from one drag to the next. With
            // speed 2, a delta of (10,0) and a 0.02 s frame, the total grows by 0.4.
            deltaOfPointer += myData.delta * Time.deltaTime * speed;
            // Vertical drag tilts the object about X, and horizontal drag turns it about Y with
            // the sign flipped.
            rotateObject.transform.localEulerAngles = new Vector3(deltaOfPointer.y, -deltaOfPointer.x, 0) ;
        }
    }
    public void GetInputMousePosition()
    {
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Debug.DrawLine(ray.origin, ray.direction * 50.0f, Color.green, 2.0f);
            if (Physics.Raycast(ray, out hit, 3000f, layerHit))
            {
            if (hit.collider)
            {
				int index = int.Parse(hit.collider.name);
                Debug.DrawLine(ray.origin, hit.point, Color.blue, 5.0f);
            }
        }
        
    }

}

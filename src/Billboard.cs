using UnityEngine;

public class Billboard : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Turns the object to face the main camera every frame. It needs a camera tagged
        // MainCamera.
        transform.LookAt(Camera.main.transform);
    }
}

using System.Collections;
using UnityEngine;

public class VisibilityCamera : MonoBehaviour
{
    private Renderer[] renderers;

    void Start()
    {
        // Renderers are gathered once, so children added later are never checked.
        renderers = GetComponentsInChildren<Renderer>();
        StartCoroutine(CheckVisibility());
    }

    IEnumerator CheckVisibility()
    {
        // The loop ends once this component is disabled.
        while (this.enabled)
        {
            // The main camera's view decides, since a disabled renderer never reports isVisible again.
            Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
            foreach (var renderer in renderers)
                renderer.enabled = GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
            yield return null;
        }
    }
}

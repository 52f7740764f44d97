/*
 * Looks for a cover the player may move to next, either each frame along the screen center or on a
 * tap. A hit counts only when its collider carries CoverInfo, the cover is open (isTakeCover) and
 * not already taken (isTakeCovered). In camera mode a hit highlights the cover, shows the
 * next-cover button and hands the cover to the player's PlayerCoverManager, which acts later when
 * that button is pressed. In touch mode a tap hands the cover over and starts the move at once.
 */
using UnityEngine;

public class CoverRayCaster : MonoBehaviour
{
    public RayType rayType;

    public LayerMask targetMask;
    public float maxDistance;
    private CoverInfo highlightCoverInfo;
    private RaycastHit rayHit;
    private Ray ray;

    void Update()
    {
        switch (rayType)
        {
            case RayType.Camera:
                UsingCamera();
                break;
            case RayType.Touch:
                UsingTouch();
                break;
        }
    }

    void UsingCamera()
    {
        // Viewport point (0.5, 0.5) is the middle of the screen, so this ray follows the crosshair
        // out to maxDistance on targetMask layers.
        ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));

        if (Physics.Raycast(ray, out rayHit , maxDistance, targetMask))
        {
            CoverInfo coverInfo = rayHit.collider.GetComponent<CoverInfo>();

            if (coverInfo != null && coverInfo.isTakeCover && !coverInfo.isTakeCovered)
            {
                highlightCoverInfo = coverInfo;
                RFPSUIController.SharedInstance.OnChangeNextCoverStatus(true);

                // PlayerCoverManager keeps this as freshCoverInfo;
                // RFPSUIController.OnMoveToNextCover later calls OnSetupNextCover to move to it.
                GameController.Instance.FPSMain.GetComponent<PlayerCoverManager>().freshCoverInfo = coverInfo;
                ChangeHighlightStatus(true);
            }
            else
            {
                RFPSUIController.SharedInstance.OnChangeNextCoverStatus(false);
                ChangeHighlightStatus(false);
            }
        }
        else
        {
            ChangeHighlightStatus(false);
        }
    }

    void UsingTouch()
    {
        // The mouse position also holds the touch position on mobile, and a tap presses the mouse
        // button. The range here is fixed at 50 and ignores maxDistance.
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out rayHit, 50, targetMask))
        {
            CoverInfo coverInfo = rayHit.collider.GetComponent<CoverInfo>();

            if (coverInfo != null && coverInfo.isTakeCover && !coverInfo.isTakeCovered)
            {
                GameController.Instance.FPSMain.GetComponent<PlayerCoverManager>().freshCoverInfo = coverInfo;
                GameController.Instance.FPSMain.GetComponent<PlayerCoverManager>().OnSetupNextCover();
            }
        }
    }

    /// <summary>
    /// Acts only on the last qualifying cover the camera ray found, and does nothing until one has
    /// been found.
    /// </summary>
    void ChangeHighlightStatus(bool value)
    {
        if (highlightCoverInfo != null)
        {
            highlightCoverInfo.indicationEffect.SetActive(value);
        }
    }
}

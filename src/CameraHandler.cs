using UnityEngine;

/// <summary>
/// Sets local Y to midPoint plus a sine offset each frame while bobbing. The horizontal and
/// vertical strengths are inspector values and are not read from input here.
/// </summary>
public class CameraHandler : MonoBehaviour
{
    [Header("....Head Bobbing.....")]
    public bool isBobbing;
    [Range(0, 1)] public float midPoint;

    float waveSlice = 0.0f;
    float timer = 0.0f;

    [Range(0, 1)]
    public float bobbingSpeed = 0.18f;
    [Range(0, 1)]
    public float bobbingAmount = 0.2f;

    float translateChange;
    float totalAxes;

    [SerializeField][Range(0, 1)] float horizontal;
    [SerializeField][Range(0, 1)] float vertical;

    Vector3 tempPos;

    private void Start ()
    {
        GameController.Instance.cameraHandler = this;
    }

    private void Update()
    {
        if (isBobbing)
        {
            waveSlice = 0.0f;

            if (Mathf.Abs(horizontal) == 0 && Mathf.Abs(vertical) == 0)
            {
                timer = 0.0f;
            }
            else
            {
                // Sine is sampled before the timer advances, so the first moving frame gives a
                // zero offset.
                waveSlice = Mathf.Sin(timer);
                timer = timer + bobbingSpeed;
                // Wrapping at 2π keeps the timer small without changing the sine.
                if (timer > Mathf.PI * 2)
                {
                    timer = timer - (Mathf.PI * 2);
                }
            }
            if (waveSlice != 0)
            {
                translateChange = waveSlice * bobbingAmount;
                // Example: horizontal 0.8 plus vertical 0.5 gives 1.3, clamped to 1, so the offset
                // stays within ±bobbingAmount.
                totalAxes = Mathf.Abs(horizontal) + Mathf.Abs(vertical);
                totalAxes = Mathf.Clamp(totalAxes, 0.0f, 1.0f);
                translateChange = totalAxes * translateChange;

                tempPos.y = midPoint + translateChange;
            }
            else
            {
                tempPos.y = midPoint;
            }
            // Only tempPos.y is ever set, so local Y becomes it and X and Z stay.
            transform.localPosition = new Vector3(transform.localPosition.x, tempPos.y, transform.localPosition.z);
        }
    }
}

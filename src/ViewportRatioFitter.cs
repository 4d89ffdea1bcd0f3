using UnityEngine;

public class ViewportRatioFitter : MonoBehaviour
{
    public ViewportRatioFitter()
    {
    }

    /// <summary>
    /// The camera rect is computed once, from the screen size at Awake.
    /// </summary>
    void Awake()
    {
        float targetAspectRatio = 1200f / 2600f;

        // Example: 1080x1920 is 0.5625 against the 0.4615 target, giving a scale of 1.219. That
        // leads to side bars, with width 0.82 and x 0.09.
        float windowaspect = (float)Screen.width / (float)Screen.height;

        //The scale factor proposed by the current screen ratio
        float scaleHeight = windowaspect / targetAspectRatio;

        Camera cam = GetComponent<Camera>();

        //Add black bars for the smaller screens(narrower than the target ratio)
        if (scaleHeight < 1.0f)
        {
            Rect rect = cam.rect;
            rect.width = 1.0f;
            rect.height = scaleHeight;
            rect.x = 0f;
            rect.y = (1.0f - scaleHeight) / 2.0f;

            cam.rect = rect;
        }

        //Add black bars on the sides for larger screens(wider than the target ratio)
        else
        {
            float scaleWidth = 1.0f / scaleHeight;

            Rect rect = cam.rect;

            rect.width = scaleWidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scaleWidth) / 2.0f;
            rect.y = 0;

            cam.rect = rect;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

/*
 * Tilts a lever model while the player swipes vertically on this object and tweens it back to its
 * starting angle when the swipe ends.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class ComedyLeverController : MonoBehaviour
{
    private Vector2 startPosition;
    private bool isSwiping;
    private Vector3 initialRotation;
    public float maxRotation;
    public GameObject lever;

    // Start is called before the first frame update
    void Start()
    {
        initialRotation = lever.transform.localRotation.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnSwipe(Gesture g)
    {
        if(g.pickedObject == gameObject)
        {
            if(!isSwiping)
            {
                isSwiping = true;
                startPosition = g.startPosition;
            }
            // A downward drag gives a positive value, which is divided by screen height, clamped
            // to ±0.5 and multiplied by 4, spanning ±2 × maxRotation; e.g. dragging down a quarter
            // of the screen turns the lever by exactly maxRotation.
            float verticalFraction = -(g.position.y - g.startPosition.y);
            verticalFraction /= Screen.height;
            verticalFraction = Mathf.Clamp(verticalFraction, -0.5f, 0.5f);
            Vector3 newRot = lever.transform.localEulerAngles;
            newRot.z = initialRotation.z + verticalFraction * 4 * maxRotation;
            lever.transform.localRotation = Quaternion.Euler(newRot);
        }
    }

    public void OnSwipeEnd(Gesture g)
    {
        Debug.Log("swipe end");
        // Returns to the Euler angles stored in Start over half a second.
        lever.transform.DOLocalRotate(initialRotation, .5f);
    }

    private void TriggerSwipeDown()
    {
    }

    private void TriggerSwipeUp()
    {
    }

    private void TriggerSwipeEnd()
    {
    }
}

/*
 * Turns the dial in response to EasyTouch swipe and twist gestures and relays dial and lock events
 * through SystemMessenger. Start subscribes the gesture handlers and OnDestroy unsubscribes them.
 * Swipes rotate the dial by the angle the finger sweeps around the dial's on-screen centre. Twists
 * rotate it only when the ray from either touch hits the dial's collider. Selections reported by
 * numberController arrive in OnCurrentlySelectedChanged and are forwarded with the resetting flag.
 * Reset starts a timed red-light phase in Update, and Accepted and Unlocked drive the light's
 * other colours.
 */
using HedgehogTeam.EasyTouch;
using Messenger;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LockMessages;

public class KnobController : MonoBehaviour, INumberMessageTarget, ILockMessageTarget
{
    int currentlySelected = 0;

    /// <summary>
    /// Seconds the red light stays on after Reset before Update turns it off and clears resetting.
    /// </summary>
    public float resetTime = 1f;
    private float currentLerpTime;

    // Knob Status
    private bool resetting = false;
    /// <summary>
    /// True while a swipe is anchored on this dial with a valid start vector, so OnSwipe can
    /// measure the sweep.
    /// </summary>
    private bool swiping = false;
    /// <summary>
    /// True from the first swipe or twist on the dial until that gesture ends, so the Rotating
    /// message goes out once per gesture.
    /// </summary>
    private bool rotating = false;
    private bool locked = false;

    /// <summary>
    /// Finger position relative to the dial's screen centre at the previous swipe event; each
    /// OnSwipe measures against it and then replaces it.
    /// </summary>
    private Vector2 swipeStartPosition;
    private Vector2 swipeCenterPosition;

    public GameObject light;


    void Awake()
    {
        SystemMessenger.AddListener(gameObject);
    }

    void Start()
    {
        EasyTouch.On_SwipeStart += OnSwipeStart;
        EasyTouch.On_Swipe += OnSwipe;
        EasyTouch.On_SwipeEnd += OnSwipeEnd;
        EasyTouch.On_Twist += OnTwist;
        EasyTouch.On_TwistEnd += OnTwistEnd;
    }

    // Update is called once per frame
    void Update()
    {
        // While resetting, the light is kept red and the time is summed: with resetTime 1 at 60
        // fps, the phase clears after about 60 frames.
        if (resetting)
        {
            light.GetComponent<LightController>().LightOnRed();
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime >= resetTime)
            {
                resetting = false;
                currentLerpTime = 0f;
                light.GetComponent<LightController>().LightOff();
            }
        }
    }

    /// <summary>
    /// Adds the angle to local z as given, without the clamp and halving that swipes and twists
    /// apply.
    /// </summary>
    public void OnObjectTwisted(GameObject obj, float angle)
    {
        if (obj == this.gameObject)
        {
            Vector3 currentRotation = transform.localRotation.eulerAngles;
            currentRotation.z = currentRotation.z + angle;
            transform.localRotation = Quaternion.Euler(currentRotation);
        }
    }

    public void OnCurrentlySelectedChanged(int selected)
    {
        TriggerSelectedChanged(selected);
    }

    public void OnSwipeStart(Gesture g)
    {
        if (g.pickedObject == this.gameObject)
        {

            rotating = true;
            // Tells knob listeners that rotation started, before the swipe anchor is set.
            SystemMessenger.Send<IKnobMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.Rotating());
            swiping = true;
            // The dial's screen position becomes the centre the finger is measured around.
            Vector3 screenCoords = Camera.main.WorldToScreenPoint(transform.position);
            swipeCenterPosition = screenCoords;
            swipeStartPosition = g.position - new Vector2(screenCoords.x, screenCoords.y);
        }
    }

    public void OnSwipe(Gesture g)
    {
        // Swipes over a UI element tagged "help" are ignored; swipes over other UI, or over no UI,
        // pass.
        if (!g.IsOverUIElement() || (g.IsOverUIElement() && g.GetCurrentFirstPickedUIElement().tag != "help"))
        {
            // Only single-finger swipes still over the dial turn it, which leaves two-finger
            // gestures to OnTwist.
            if (swiping && (g.touchCount < 2) && (g.GetCurrentPickedObject() == gameObject))
            {
                Vector2 current = g.position - swipeCenterPosition;
                float newRotation = Vector2.SignedAngle(swipeStartPosition, current);
                // Re-anchoring at the current vector makes each event measure only the sweep since
                // the last event.
                swipeStartPosition = current;

                Vector3 currentRotation = transform.localRotation.eulerAngles;
                // SignedAngle is positive counterclockwise. A finger moving from (100,0) to
                // (0,100) around the centre gives 90, which is clamped to 10 and turns the dial 5
                // degrees on z.
                newRotation = Mathf.Clamp(newRotation, -10, 10);
                currentRotation.z = currentRotation.z - (newRotation / 2);
                transform.localRotation = Quaternion.Euler(currentRotation);
            }

            else if (!swiping || (g.GetCurrentPickedObject() != gameObject))
            {
                // Re-anchors when the swipe didn't start on the dial or the finger left it, so the
                // next event on the dial measures from here and not from an old position.
                swiping = true;
                Vector3 screenCoords = Camera.main.WorldToScreenPoint(transform.position);
                swipeCenterPosition = screenCoords;
                swipeStartPosition = g.position - new Vector2(screenCoords.x, screenCoords.y);
            }

        }
    }

    public void OnSwipeEnd(Gesture g)
    {
        // Runs at the end of any swipe, not only swipes on this dial.
        swiping = false;
        rotating = false;
    }

    private void TriggerSelectedChanged(int selected)
    {
        // The resetting flag lets LockController track the dial's position without checking the
        // combination during the red-light phase.
        SystemMessenger.Send <IKnobMessageTarget > (new BaseEventData(EventSystem.current), (x, y) => x.OnCurrentlySelectedChanged(selected, resetting));
    }

    public void Unlocked()
    {
        light.GetComponent<LightController>().LightOn();
    }

    public void Reset()
    {
        // Ignored while a reset is running, so repeated calls neither restart the timer nor resend
        // the message.
        if (!resetting)
        {
            // ResetVibrate only waits one frame.
            StartCoroutine(ResetVibrate());
            resetting = true;
            SystemMessenger.Send<IKnobMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.Reset());
        }
    }

    void OnDestroy()
    {
        EasyTouch.On_SwipeStart -= OnSwipeStart;
        EasyTouch.On_Swipe -= OnSwipe;
        EasyTouch.On_SwipeEnd -= OnSwipeEnd;
        EasyTouch.On_Twist -= OnTwist;
        EasyTouch.On_TwistEnd -= OnTwistEnd;
    }

    public void OnTwist(Gesture g)
    {
        if (!g.IsOverUIElement() || (g.IsOverUIElement() && g.GetCurrentFirstPickedUIElement().tag != "help"))
        {
            // Each finger of the twist is raycast separately, and the dial counts as hit if either
            // ray's first collider is the dial itself.
            Ray s = Camera.main.ScreenPointToRay(Input.touches[0].position);
            Ray t = Camera.main.ScreenPointToRay(Input.touches[1].position);
            RaycastHit S;
            Physics.Raycast(s, out S);
            RaycastHit T;
            Physics.Raycast(t, out T);
            if (S.collider != null)
            {
                Debug.Log(S.collider.gameObject.name);
            }
            if (T.collider != null)
            {
                Debug.Log(T.collider.gameObject.name);
            }
            bool hitKnob = (S.collider != null && S.collider.gameObject == gameObject) || (T.collider != null && T.collider.gameObject == gameObject);

            // Rotating is sent on the first twist event that hits the dial; OnTwistEnd clears the
            // flag for the next twist.
            if (!rotating)
            {
                if (hitKnob)
                {
                    SystemMessenger.Send <IKnobMessageTarget > (new BaseEventData(EventSystem.current), (x, y) => x.Rotating());
                    rotating = true;
                }
            }


            
            if (hitKnob)
            {
                Vector3 currentRotation = transform.localRotation.eulerAngles;
                float newRotation = Mathf.Clamp(g.twistAngle, -10f, 10f);
                // The dial turns by half the twist angle, clamped to 10 degrees an event, the same
                // ratio as swiping.
                currentRotation.z = currentRotation.z - (newRotation / 2);
                transform.localRotation = Quaternion.Euler(currentRotation);
            }
        }
    }

    public void OnTwistEnd(Gesture g)
    {
        rotating = false;
    }

    private IEnumerator ResetVibrate()
    {
        yield return null;
    }

    public void Accepted()
    {
        StartCoroutine(LightAccepted());
    }

    /// <summary>
    /// Shows green for one second, then switches the light off.
    /// </summary>
    private IEnumerator LightAccepted()
    {
        light.GetComponent<LightController>().LightOnGreen();
        yield return new WaitForSeconds(1);
        light.GetComponent<LightController>().LightOff();

    }
}

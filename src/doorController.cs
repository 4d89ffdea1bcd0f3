/*
 * Swings the door open about its local y axis once HandleOpen or Open is called. It turns at
 * openingSpeed degrees per second until openingAngle is covered, then sends DoorOpen to door
 * listeners. While the door touches a collider tagged MainCamera, opening pauses, and it resumes
 * when contact ends.
 */
using Messenger;
using UnityEngine;
using UnityEngine.EventSystems;

public class doorController : MonoBehaviour, IHandleMessageTarget
{
    private bool open = false;
    public float openingAngle;

    private bool hitCamera = false;

    public float openingSpeed;
    /// <summary>
    /// Degrees turned so far, summed over frames and compared with openingAngle.
    /// </summary>
    float angle;

    void Awake()
    {
        SystemMessenger.AddListener(gameObject);
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (open)
        {
            if (!hitCamera)
            {
                // With speed 90 at 60 fps each frame turns 1.5 degrees, so an angle of 90 is
                // reached after about 60 frames. The last step can overshoot the target by up to
                // one step.
                float openingStep = Time.deltaTime * openingSpeed;

                angle = angle + openingStep;
                transform.Rotate(new Vector3(0, -openingStep, 0));

                if (angle >= openingAngle)
                {
                    // Clearing open stops the rotation, so DoorOpen is sent once when the angle is
                    // reached.
                    open = false;
                    SystemMessenger.Send <IDoorMessageTarget > (new BaseEventData(EventSystem.current), (x, y) => x.DoorOpen());
                }
            }
        }
    }

    public void Open()
    {
        open = true;

    }

    public void OnCollisionEnter(Collision C)
    {
        if (C.collider.tag == "MainCamera")
        {
            hitCamera = true;
        }
    }

    public void OnCollisionExit(Collision C)
    {
        if (C.collider.tag == "MainCamera")
        {
            hitCamera = false;
        }
    }

    public void HandleOpen()
    {
        open = true;
    }
}

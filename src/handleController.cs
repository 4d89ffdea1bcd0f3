using Messenger;
using UnityEngine;
using UnityEngine.EventSystems;

public class handleController : MonoBehaviour
{
    public bool active;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnSwipe(HedgehogTeam.EasyTouch.Gesture g)
    {
        // EasyTouch reports swipes on any object, so only a swipe that picked this handle opens
        // it.
        if (g.pickedObject == gameObject)
        {
            GetComponent<Animator>().SetBool("open", true);
            // IHandleMessageTarget listeners, such as the door, start opening.
            SystemMessenger.Send <IHandleMessageTarget > (new BaseEventData(EventSystem.current), (x, y) => x.HandleOpen());
        }
    }
}

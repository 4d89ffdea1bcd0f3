/*
 * Drives an Animator from plane detection and touch gestures. The first plane hit sets "active"
 * once and turns on gesture handling. After that, EasyTouch swipe and drag starts set "swiping" to
 * true, and their ends set it to false. Start subscribes to these static events, and OnDestroy
 * unsubscribes from them and removes the object from SystemMessenger.
 */
using UnityEngine;
using Messenger;
using ARKitMessages;

public class NetGunUIController : MonoBehaviour, IARMessageTarget, ISystemMessageTarget {

    bool found;

    void Awake()
    {
        SystemMessenger.AddListener(this.gameObject);
    }
    #region IARMessageTarget implementation

    public void OnPlaneHit(Vector3 hitPosition)
    {
        // Later plane hits are ignored, so "active" is only set once.
        if (!found)
        {
            this.GetComponent<Animator>().SetBool("active", true);
            found = true;
        }
    }



    #endregion

    void OnDestroy()
    {
        HedgehogTeam.EasyTouch.EasyTouch.On_SwipeStart -= OnSwipeStart;
        HedgehogTeam.EasyTouch.EasyTouch.On_DragStart -= OnSwipeStart;
        HedgehogTeam.EasyTouch.EasyTouch.On_SwipeEnd -= OnSwipeEnd;
        HedgehogTeam.EasyTouch.EasyTouch.On_DragEnd -= OnSwipeEnd;
        SystemMessenger.RemoveListener(this.gameObject);
    }
    // Use this for initialization
    void Start () {
        HedgehogTeam.EasyTouch.EasyTouch.On_SwipeStart += OnSwipeStart;
        // Drags and swipes share the same handlers, so either gesture toggles "swiping".
        HedgehogTeam.EasyTouch.EasyTouch.On_DragStart += OnSwipeStart;
        HedgehogTeam.EasyTouch.EasyTouch.On_SwipeEnd += OnSwipeEnd;
        HedgehogTeam.EasyTouch.EasyTouch.On_DragEnd += OnSwipeEnd;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnSwipeStart (HedgehogTeam.EasyTouch.Gesture g)
    {
        // Gestures made before a plane is found leave the Animator untouched.
        if (found)
        {
            this.GetComponent<Animator>().SetBool("swiping", true);
        }
    }

    public void OnSwipeEnd(HedgehogTeam.EasyTouch.Gesture g)
    {
        if (found)
        {
            this.GetComponent<Animator>().SetBool("swiping", false);
        }
    }



    public void OnPlaneRaycasted(Vector3 position)
    {

    }
}

using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;

public class rotateController : MonoBehaviour {

	// Use this for initialization
	void Start () {
        EasyTouch.On_Swipe += OnSwipe;

    }
	
	// Update is called once per frame
	void Update () {
        
    }

    void OnSwipe(Gesture g)
    {
        // Only three-finger swipes turn the object, which leaves one- and two-finger gestures to
        // other handlers.
        if(g.touchCount == 3)
        {
            this.transform.Rotate(0, g.swipeVector.magnitude / 2.0f, 0);
        }
    }

    void OnDestroy()
    {
        EasyTouch.On_Swipe -= OnSwipe;
    }
}

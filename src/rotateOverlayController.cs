/*
 * Hides an overlay the first time it is swiped, or when a twist is made anywhere. It then unhooks
 * its EasyTouch handlers so it does not react again.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;

public class rotateOverlayController : MonoBehaviour {


    // Use this for initialization
    void Start()
    {
        EasyTouch.On_Swipe += OnTouch;
        EasyTouch.On_Twist += OnTwist;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnTouch(Gesture g)
    {
        
        // A swipe counts only when it lands on this object, but OnTwist hides the overlay for any
        // twist.
        if(g.pickedObject == gameObject)
        {
            gameObject.SetActive(false);
            EasyTouch.On_SimpleTap -= OnTouch;
            EasyTouch.On_Twist -= OnTwist;
            EasyTouch.On_Swipe -= OnTouch;
        }
    }

    public void OnTwist(Gesture g)
    {
        EasyTouch.On_SimpleTap -= OnTouch;
        EasyTouch.On_Twist -= OnTwist;
        EasyTouch.On_Swipe -= OnTouch;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        EasyTouch.On_SimpleTap -= OnTouch;
        EasyTouch.On_Twist -= OnTwist;
        EasyTouch.On_Swipe -= OnTouch;
    }
}

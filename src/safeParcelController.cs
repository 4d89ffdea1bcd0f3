/*
 * Holds the parcel inside the safe, which cannot be touched until DoorOpen enables its collider.
 * The first touch on it plays the open animation, stops listening for touches, and broadcasts
 * ParcelTapped two seconds later.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.EventSystems;
using Messenger;
using System.Collections;

public class safeParcelController : MonoBehaviour, IDoorMessageTarget {


    // Use this for initialization
    void Awake () {

        SystemMessenger.AddListener(gameObject);
    }

    void Start()
    {
        EasyTouch.On_TouchStart += OnTapStart;
        // The collider stays off until DoorOpen, so a touch cannot pick the parcel before then.
        GetComponent<Collider>().enabled = false;
    }

    // Update is called once per frame
    void Update () { 

    }

    void OnTapStart(Gesture g)
    {
        
        if (g.pickedObject != null && g.pickedObject == gameObject)
        {
            GetComponent<Animator>().SetBool("open", true);
            EasyTouch.On_TouchStart -= OnTapStart;

            // The two-second wait gives the open animation time to play before success is
            // reported.
            StartCoroutine(ReturnSuccess());
        }



    }

    public void DoorOpen()
    {
        GetComponent<Collider>().enabled = true;
    }

    IEnumerator ReturnSuccess()
    {
        yield return new WaitForSeconds(2.0f);
        SystemMessenger.Send<ISafeParcelMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.ParcelTapped());
    }

    void OnDestroy()
    {
        EasyTouch.On_TouchStart -= OnTapStart;
    }
}

/*
 * Opens a portal when a plane is found. Awake registers the object with SystemMessenger and
 * OnDestroy removes it. OnPlaneHit sets the Animator's open flag and starts a coroutine that
 * activates Arrows four seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Messenger;

public class PortalController : MonoBehaviour, ARKitMessages.IARMessageTarget, ISystemMessageTarget
{
    public GameObject Arrows;

    private bool initialized;

    public PortalController()
    {
    }

    void Awake()
    {
        SystemMessenger.AddListener(gameObject);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator StartArrows(float seconds)
    {
        // If the object is destroyed or its GameObject is deactivated before the wait ends, Unity
        // stops the coroutine and Arrows stays inactive.
        yield return new WaitForSeconds(seconds);
        Arrows.SetActive(true);
    }

    void OnDestroy()
    {
        SystemMessenger.RemoveListener(gameObject);
    }

    #region ARKitMessages.IARMessageTarget

    public void OnPlaneHit(Vector3 position)
    {
        GetComponent<Animator>().SetBool("open",true);
        StartCoroutine(StartArrows(4f));
    }

    public void OnPlaneRaycasted(Vector3 position)
    {
    }
    #endregion //ARKitMessages.IARMessageTarget
}

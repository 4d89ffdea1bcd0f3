/*
 * Starts the drone's animation once a plane is found. Awake registers the object with
 * SystemMessenger. OnPlaneHit then sets the Animator's active flag and ignores the position. The
 * other handlers do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Messenger;

public class PlinthDroneController : MonoBehaviour, ARKitMessages.IARMessageTarget, ISystemMessageTarget
{

    public PlinthDroneController()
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

    #region ARKitMessages.IARMessageTarget
    public void OnPlaneHit(Vector3 position)
    {
        GetComponent<Animator>().SetBool("active", true);
    }

    public void OnPlaneRaycasted(Vector3 position)
    {
    }

    #endregion //ARKitMessages.IARMessageTarget

    #region IPlinthSceneMessageTarget

    public void OnPlinthHit()
    {

    }

    #endregion
}

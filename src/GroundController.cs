/*
 * Plays the ground's reveal when a plane is found. Awake registers the object with
 * SystemMessenger, so OnPlaneHit can arrive. OnPlaneHit sets the Animator's found flag if there is
 * an Animator, then plays openingSound after a delay.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Messenger;

public class GroundController : MonoBehaviour, ARKitMessages.IARMessageTarget, ISystemMessageTarget
{
    public AudioClip openingSound;

    public GroundController()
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
        if (this.GetComponent<Animator>() != null)
        {
            GetComponent<Animator>().SetBool("found", true);
        }
        // Only the Animator is null-checked, so the object must have an AudioSource. The clip set
        // here replaces whatever clip the source held.
        GetComponent<AudioSource>().clip = openingSound;
        GetComponent<AudioSource>().PlayDelayed(1.53f);
    }

    public void OnPlaneRaycasted(Vector3 position)
    {
    }
    #endregion

}

/*
 * Reveals the hole the first time an AR plane hit is reported: it sets the Animator's found flag,
 * if there is an Animator, and plays the opening sound. The initialized flag makes later hits do
 * nothing, and raycast reports are ignored.
 */
using ARKitMessages;
using Messenger;
using UnityEngine;
using UnityEngine.EventSystems;

public class holeController : MonoBehaviour, IARMessageTarget
{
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
        
    }

    public AudioClip openingSound;


    bool initialized = false;
    public void OnPlaneHit(Vector3 position)
    {
        if (!initialized)
        {

            if (GetComponent<Animator>())
            {
                GetComponent<Animator>().SetBool("found", true);
            }

            GetComponent<AudioSource>().clip = openingSound;
            GetComponent<AudioSource>().PlayDelayed(0);
            initialized = true;
        }
    }

    public void OnPlaneRaycasted(Vector3 position)
    {
    }
}

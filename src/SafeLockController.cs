using UnityEngine;
using UnityEngine.EventSystems;
using LockMessages;
using Messenger;

public class SafeLockController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    /// <summary>
    /// Dial and alarm both set the same "open" flag, and setting it again has no further effect.
    /// </summary>
    public void DialUnlocked()
    {
        GetComponent<Animator>().SetBool("open", true);
    }

    public void AlarmUnlocked()
    {
        GetComponent<Animator>().SetBool("open", true);
    }
}

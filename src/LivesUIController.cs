/*
 * Shows lives as animated icons and reacts to messages once Awake registers it with
 * SystemMessenger. LivesSystemActive sets an active flag and enables the first N icons.
 * LivesChanged then switches each icon's Animator "active" bool, but only while the flag is set.
 * SafeUnlocked clears the flag, and a plane hit reveals the "container" child.
 */
using UnityEngine;
using Messenger;
using ARKitMessages;


public class LivesUIController : MonoBehaviour, ILivesManagerMessageTarget, IARMessageTarget, ISafeMessageTarget, ISystemMessageTarget {

    public GameObject[] lives;
    int livesNo;
    /// <summary>
    /// Gates LivesChanged; set by LivesSystemActive and cleared by SafeUnlocked.
    /// </summary>
    bool active = true;

    void Awake () {
		SystemMessenger.AddListener (gameObject);
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void LivesChanged(int lives)
    {
        if(active)
        for(int i = 0; i < this.lives.Length; i++)
        {
            // Icons whose index is below the count turn on. With 3 icons and lives = 2, indices 0
            // and 1 turn on and index 2 turns off.
            if(i < lives)
            {
                this.lives[i].GetComponent<Animator>().SetBool("active", true);
            }
            else
            {
                this.lives[i].GetComponent<Animator>().SetBool("active", false);
            }
        }
    }

    public void LivesSystemActive(bool A, int lives)
    {
        active = A;
        livesNo = lives;
        // Only enables icons. Icons at or past the count keep whatever active state they had.
        for (int i = 0; i < livesNo; i++)
        {
            this.lives[i].SetActive(true);
        }
    }

	public void OnPlaneHit(Vector3 position)
	{
        transform.Find("container").gameObject.SetActive(true);
	}

    public void OnPlaneRaycasted(Vector3 position)
    {
    }

    public void SafeUIActive(bool active)
    {
    }

    public void PanelUIActive(bool active)
    {
    }

    public void SafeUnlocked()
    {
        active = false;

    }
}

/*
 * Handles a launched net projectile. On its first collision, if the other object is tagged
 * "parcel", it captures the parcel as a child, hides and disables its own parts, broadcasts
 * OnParcelHit, spawns effects and sound, and notifies the launcher given through SetLauncher.
 * Setting launched schedules the parent's destruction on the next Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Messenger;
using ProjectileMessages;
using UnityEngine.XR.iOS;
using UnityEngine.EventSystems;

public class ProjectileComponent : MonoBehaviour
{
    private GameObject launcher;
	/// <summary>
	/// Set after the first collision of any kind, so only that collision can capture a parcel;
	/// later ones are only counted.
	/// </summary>
	private bool hitSomething = false;

	private float time = 0.0f;
	public bool launched = false;

    public GameObject closedNet;
    public GameObject VFX;
    public AudioClip successSound;
    private bool isDestroying = false;
    private Collider _collider;

    int id;

    int destroyCounter = 0;
    
    public bool current = true;
    
    void Start ()
    {
	    _collider = transform.GetComponent<Collider>();
	    id = UnityEngine.Random.Range(0,99999);
    }

	void Update () 
	{
		// launched is a one-shot request: clearing it stops the destroy from being scheduled again
		// every frame.
		if(launched) {
			DestroyAfterTime();
			launched = false;
		}
	}
	void OnCollisionEnter(Collision C)
	{
        Debug.Log(id + ":  PROJCOMP: STAGE 000");
        if (!hitSomething)
        {
            if (C.gameObject.tag == "parcel")
            {
                Debug.Log("PROJCOMP: STAGE 001");
                // Parenting makes the parcel follow the net; its local position is then set 0.35
                // units above the net's origin.
                C.gameObject.transform.SetParent(this.transform);
                Renderer[] renderers = transform.GetComponentsInChildren<Renderer>();
                foreach (Renderer r in renderers)
                {
                    // Renderers on layer 11 stay visible; every other renderer under the net, the
                    // new parcel's included, is hidden.
                    if (r.gameObject.layer != 11)
                    {
                        r.enabled = false;
                    }
                }
                Debug.Log("PROJCOMP: STAGE 002");
                // Gathered after parenting, so the parcel's colliders are disabled along with the
                // net's.
                Collider[] colliders = transform.GetComponentsInChildren<Collider>();
                foreach (Collider col in colliders)
                {
                    col.enabled = false;
                }
                
                SystemMessenger.Send<IProjectileMessageTarget>(new BaseEventData(EventSystem.current), (x, y) =>
                    x.OnParcelHit());
                
                C.gameObject.transform.localPosition = new Vector3(0, 0.35f, 0);
                C.transform.localRotation = Quaternion.identity;
                Debug.Log("PROJCOMP: STAGE 003");
                C.gameObject.GetComponent<Collider>().enabled = false;
                closedNet.SetActive(true);
                transform.GetComponent<Rigidbody>().useGravity = false;
                // Very high drag with gravity off brings the net to rest where it caught the
                // parcel.
                this.gameObject.GetComponent<Rigidbody>().drag = 1000;
                this.gameObject.GetComponent<Rigidbody>().angularDrag = 1000;
                Debug.Log("PROJCOMP: STAGE 004");
                // The field is overwritten with the spawned clone, so from here on it refers to
                // that instance.
                VFX = Instantiate(VFX);
                VFX.transform.position = transform.position;
                GameObject pickup = (GameObject) Instantiate(Resources.Load("Prefabs/pickUp"));
                pickup.transform.position = this.transform.position;
                Debug.Log("PROJCOMP: STAGE 005");
                GetComponent<AudioSource>().clip = successSound;
                GetComponent<AudioSource>().Play();
                // SetLauncher must have been called before this point, or launcher is null here.
                launcher.GetComponent<LauncherFPS>().Fish();
                launcher.GetComponent<LauncherFPS>().SetRecharging(false);
            }
            else
            {
                Debug.Log(id + ":  HIT NON PARCEL/RUBBISH OBJ");
            }
            
            Debug.Log(id + ":  DESTROY COUNTER ON COLLISION:  " + destroyCounter);

        }

        destroyCounter++;

        hitSomething = true;
	}

    public void SetLauncher(GameObject launcher)
    {
        this.launcher = launcher;
    }

    public void DestroyAfterTime()
    {
        Debug.Log(id + ":  PROJCOMP:  DESTROY AFTER TIME");
        // Destroys the parent rather than this object, so the projectile must sit under a parent;
        // removal happens seven seconds later.
        Destroy(transform.parent.gameObject, 7);
    }
    
    /// <summary>
    /// Run as a coroutine: waits five seconds, disables this collider, then destroys the parent
    /// immediately.
    /// </summary>
    public IEnumerator DestroyOverTime ()
    {
        Debug.Log(id + ":  DESTROY COUNTER COROUTINE D.O.T:  " + destroyCounter);
        
	    yield return new WaitForSeconds(5);
	    this.gameObject.GetComponent<Collider>().enabled = false;
	    Debug.Log(id + ":  PROJCOMP:  DESTROY OVER TIME");
	    Debug.Log(id + ":  PROJCOMP: DESTROY:  " + this.gameObject);
	    Destroy(transform.parent.gameObject);
    }
    }

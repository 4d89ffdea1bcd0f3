/*
 * Unscrews a screw once rotating is set. Each frame it spins about Z, slides along local -X and
 * adds the distance to currentPos. A touch start or simple tap on the screw sets rotating, and a
 * touch start also plays its sound. rotating is cleared only at removedThreshold, where the screw
 * gets a Rigidbody, drops its input handlers, hides the hint and VFX, stops the sound and invokes
 * Unscrewed.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class screwController : MonoBehaviour {


    public bool rotating;

    public float rotationSpeed;
    public float removeSpeed;

    private float currentPos;
    public float removedThreshold;

    public UnityEvent Unscrewed;

    public GameObject UIHint;

    public GameObject VFX;
    // Use this for initialization
    void Start () {
        EasyTouch.On_TouchStart += OnTapStart; 
        EasyTouch.On_SimpleTap += OnTap;
        EasyTouch.On_TouchUp +=OnTapEnd;
    }
	
	// Update is called once per frame
	void Update ()
    {
		if(rotating)
        {
            // Speeds are per second. With removeSpeed at 0.5 and removedThreshold at 1, the screw
            // comes loose after about two seconds of turning.
            float deltaRot = rotationSpeed * Time.deltaTime;
            float deltaMov = removeSpeed * Time.deltaTime;

            Vector3 localRotation = this.transform.localRotation.eulerAngles;
            localRotation += new Vector3(0, 0, -deltaRot);
            this.transform.localRotation = Quaternion.Euler(localRotation);

            Vector3 localPosition = this.transform.localPosition;
            localPosition += new Vector3(-deltaMov, 0, 0);
            currentPos += deltaMov;
            this.transform.localPosition = localPosition;

            // The VFX follows the screw's world position on every frame while it turns.
            VFX.transform.position = this.transform.position;
            VFX.SetActive(true);

            if (currentPos >= removedThreshold)
            {
                // Adding a Rigidbody hands the screw over to physics, so it drops under default
                // gravity.
                gameObject.AddComponent<Rigidbody>();
                rotating = false;
                EasyTouch.On_TouchStart -= OnTapStart;
                EasyTouch.On_SimpleTap -= OnTap;
                EasyTouch.On_TouchUp -= OnTapEnd;

                UIHint.SetActive(false);

                VFX.SetActive(false);

                GetComponent<AudioSource>().Stop();

                Unscrewed.Invoke();
            }

        }
	}

    void OnTapStart(Gesture g)
    {
        if (g.pickedObject && g.pickedObject == gameObject)
        {
           rotating = true;

           GetComponent<AudioSource>().Play();

        }
    }

    void OnTap(Gesture g)
    {
        if (g.pickedObject && g.pickedObject == gameObject)
        {
            rotating = true;
         
        }
    }

    void OnTapEnd(Gesture g)
    {
        
    }

    void OnDestroy()
    {
        EasyTouch.On_TouchStart -= OnTapStart;
        EasyTouch.On_SimpleTap -= OnTap;
        EasyTouch.On_TouchUp -= OnTapEnd;
    }
}

/*
 * Drives the safe model. Joypad messages set lever-height and rotation speeds, and Update applies
 * them to the parent transform on each frame. The lock opening and the alarm being defused must
 * both happen, in either order, before the handle swipe is enabled and SafeUnlocked is broadcast.
 * The handle swipe opens the door, and DoorOpen then disables the colliders. In gyro mode the
 * comedy lever is hidden.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.EventSystems;
using LockMessages;
using Messenger;
using ARKitMessages;
using UIMessages;

public class safeController : MonoBehaviour, ILockMessageTarget, IDoorMessageTarget, IARMessageTarget, ISceneManagerMessageTarget, ISystemMessageTarget, ISafeUIMessageTarget {

    private bool unlocked;
    private bool defused;

    private float leverHeightSpeed;
    private float rotSpeed;

    private SafeGameOptions config;

    public float maxHeight;
    public float minHeight;

    public GameObject handle;
    public GameObject door;

    public GameObject spray;

    public GameObject swipeCanvas;

    public GameObject ComedyLever;
    // Use this for initialization
    void Awake () {


        ReadConfig();

        if(!config.isAR)
        {
            ComedyLever.SetActive(false);
        }

		SystemMessenger.AddListener(gameObject);
	}

    void Start()
    {
    }

    // Update is called once per frame
    void Update () {
        // Speeds are applied per frame, not per second. A height speed of 5 raises the parent 0.05
        // per frame, clamped to minHeight..maxHeight. A rotation speed of 3 turns it 6 degrees per
        // frame about Y.
        float deltaHeight = leverHeightSpeed * .01f;

        Vector3 localPosition = this.transform.parent.localPosition;
        localPosition.y = localPosition.y + deltaHeight;
        if (localPosition.y > maxHeight) localPosition.y = maxHeight;
        if (localPosition.y < minHeight) localPosition.y = minHeight;
        this.transform.parent.localPosition = localPosition;

        float deltaRot = rotSpeed * 2.0f;
       
        Vector3 localRotation = this.transform.parent.localRotation.eulerAngles;
        localRotation.y = localRotation.y + deltaRot;
        this.transform.parent.localRotation = Quaternion.Euler(localRotation);


    }

    void ReadConfig()
    {
        string configData = PlayerPrefs.GetString("config");
        config = SafeGameOptions.CreateFromJSON(configData);
    }

    void OnLockOpen()
    {
        unlocked = true;
        // The safe UI is hidden as soon as the lock opens, whether or not the alarm is defused
        // yet.
        SystemMessenger.Send<ISafeMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.SafeUIActive(
    false));


        // Whichever of OnLockOpen and OnAlarmDefused arrives second turns on the swipe canvas and
        // the handle's QuickSwipe.
        if (unlocked && defused)
        {
            swipeCanvas.SetActive(true);

            handle.GetComponent<QuickSwipe>().enabled = true;

            SystemMessenger.Send<ISafeMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.SafeUnlocked());
        }
    }

    /// <summary>
    /// Runs the handle animation, opens the door through its doorController and hides the swipe
    /// hint.
    /// </summary>
    public void OnHandleOpen(Gesture g)
    {
        handle.GetComponent<Animator>().SetBool("open", true);
        door.GetComponent<doorController>().Open();
        swipeCanvas.SetActive(false);
    }

    #region lock messages

    public void Unlocked()
    {
        OnLockOpen();
    }
    public void Reset()
    {
      
    }
    #endregion

    #region door messages

    //revert the change that the open event did to the safe controller, so we can't open it twice
    public void DoorOpen()
    {
        handle.GetComponent<Collider>().enabled = false;
        GetComponent<Collider>().enabled = false;
    }
    #endregion

    #region alarm messages

    public void OnAlarmDefused()
    {
        SystemMessenger.Send<ISafeMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.PanelUIActive(false));
        defused = true;
        if (unlocked && defused)
        {
            swipeCanvas.SetActive(true);

            handle.GetComponent<QuickSwipe>().enabled = true;

            SystemMessenger.Send<ISafeMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.SafeUnlocked());
        }
    }

    public void OnWrongWireCut()
    {


    }

    #endregion

    #region AR messages
    public void OnPlaneHit(Vector3 position)
    {
        // When NoAR is true, the found animation and the delayed sound are skipped.
        if(!NoAR)
        { 
            GetComponent<Animator>().SetBool("found", true);

            GetComponent<AudioSource>().PlayDelayed(1.9f);
        }
            
    }
    public void OnPlaneRaycasted(Vector3 position)
    {
        
    }
    #endregion

    #region Scene Manager messages
    public void SwitchToGyro() { }
    #endregion
    /// <summary>
    /// Both values are kept as speeds until JoypadSwipeEnd sets them to zero, so the parent keeps
    /// moving for as long as the swipe lasts.
    /// </summary>
    public void JoypadSwipe(float height, float rotation)
    {
        leverHeightSpeed = height;
        rotSpeed = rotation;
    }
    public void JoypadSwipeEnd()
    {
        leverHeightSpeed = 0;
        rotSpeed = 0;
    }

    public void Accepted() { }

    public void RepositionAR()
    {
        
    }
    public bool NoAR;
}

/*
 * Runs the plinth with its two choice containers, Love and Hate. Awake parses the stored JSON
 * config and registers the object with SystemMessenger. A plane hit starts the found animation and
 * sound unless NoAR is set. The first touch on either container fixes the choice: it presses that
 * container's button, plays its sounds and animation, and broadcasts LoveHit or HateHit to
 * IPlinthMessageTarget listeners. Releasing a container restores its button and broadcasts the
 * matching Unhit message. Most handlers for the other message interfaces are empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Messenger;

public class PlinthController : MonoBehaviour, ARKitMessages.IARMessageTarget, ISceneManagerMessageTarget, UIMessages.ISafeUIMessageTarget, IPlinthUIMessageTarget, ISystemMessageTarget
{

    public GameObject LoveContainer;
    public GameObject HateContainer;
    public GameObject confettiBurst;
    /// <summary>
    /// Parsed from the JSON string stored under the PlayerPrefs key "config" when ReadConfig runs
    /// in Awake.
    /// </summary>
    SafeGameOptions config;

    /// <summary>
    /// When true, OnPlaneHit skips both the found animation and the sound.
    /// </summary>
    public bool NoAR;

    /// <summary>
    /// Set by the first Love or Hate touch. After that, InteractableTouched ignores both
    /// containers. Nothing in this class clears it.
    /// </summary>
    private bool choiceMade;

	public PlinthController ()
	{
	}

    void Awake()
    {
        ReadConfig();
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

    void ReadConfig()
    {
        string str = PlayerPrefs.GetString("config");
        config = SafeGameOptions.CreateFromJSON(str);
    }

    #region ARKitMessages.IARMessageTarget
    public void OnPlaneHit(Vector3 position)
    {
        if (!NoAR)
        {
            GetComponent<Animator>().SetBool("found", true);
            GetComponent<AudioSource>().Play();
        }

    }

    public void OnPlaneRaycasted(Vector3 position)
    {
    }

    #endregion //ARKitMessages.IARMessageTarget

    #region GyroMessages.IGyroMessageTarget

    /// <summary>
    /// This arrives when PlinthSceneManager.onNoARTapped broadcasts it. The plinth takes no action.
    /// </summary>
    public void SwitchToGyro()
    {

    }

    #endregion

    #region SafeUIMessages.ISafeUIMessageTarget

    /// <summary>
    /// PlinthUIController relays joypad input here, with height from the stick's y and rotation
    /// from its x. The plinth ignores it.
    /// </summary>
    public void JoypadSwipe(float height, float rotation)
    {

    }

    public void JoypadSwipeEnd()
    {

    }

    #endregion

    #region IPlinthMessageTarget

    public void InteractableTouched(GameObject obj)
    {
        // A touch acts only while no choice is made. The canvas's Euler angles are copied with z
        // set to 180, so the button turns upside down relative to its canvas. It is also tinted
        // grey to show it is pressed.
        if (obj == LoveContainer && !choiceMade)
        {
            Vector3 rotation = LoveContainer.transform.Find("Canvas").localRotation.eulerAngles;
            rotation.z = 180;
            LoveContainer.transform.Find("Canvas/button").localRotation = Quaternion.Euler(rotation);
            LoveContainer.transform.Find("Canvas/button").GetComponent<UnityEngine.UI.Image>().color = new Color(0.79607844f, 0.79607844f, 0.79607844f);
            // LoveHit goes out before the sound, the animation and the choiceMade latch.
            // PlinthUIController reacts by opening its dialog four seconds later.
            SystemMessenger.Send<IPlinthMessageTarget>(new BaseEventData(EventSystem.current), delegate (IPlinthMessageTarget x, BaseEventData y) { x.LoveHit(); });
            LoveContainer.GetComponent<AudioSource>().Play();
            GetComponent<Animator>().SetBool("love",true);
            choiceMade = true;
            // Confetti spawns at the Love canvas's world position and rotation. The Hate branch
            // spawns none.
            Instantiate(confettiBurst, LoveContainer.transform.Find("Canvas").transform.position, LoveContainer.transform.Find("Canvas").transform.rotation);
        }
        else if (obj == HateContainer && !choiceMade)
        {
            Vector3 rotation = HateContainer.transform.Find("Canvas").localRotation.eulerAngles;
            rotation.z = 180;
            HateContainer.transform.Find("Canvas/button").localRotation = Quaternion.Euler(rotation);
            HateContainer.transform.Find("Canvas/button").GetComponent<UnityEngine.UI.Image>().color = new Color(0.79607844f, 0.79607844f, 0.79607844f);
            HateContainer.GetComponent<AudioSource>().Play();
            GetComponent<Animator>().SetBool("hate",true);
            // The plinth's own AudioSource starts 1.85 s after this call, while the container's
            // sound may still be playing.
            GetComponent<AudioSource>().PlayDelayed(1.85f);
            choiceMade = true;
            // Unlike the Love branch, HateHit is broadcast only after choiceMade is set.
            SystemMessenger.Send<IPlinthMessageTarget>(new BaseEventData(EventSystem.current), delegate (IPlinthMessageTarget x, BaseEventData y) { x.HateHit(); });
        }
    }

    /// <summary>
    /// Release does not check choiceMade. It always sets the button's z rotation back to 0 and its
    /// colour to white, and sends LoveUnhit or HateUnhit. So a pressed button springs back even
    /// after the choice is latched.
    /// </summary>
    public void OnInteractableUp(GameObject obj)
    {
        if (obj == LoveContainer)
        {
            Vector3 rotation = LoveContainer.transform.Find("Canvas").localRotation.eulerAngles;
            rotation.z = 0f;
            LoveContainer.transform.Find("Canvas/button").localRotation = Quaternion.Euler(rotation);
            LoveContainer.transform.Find("Canvas/button").GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f);
            SystemMessenger.Send<IPlinthMessageTarget>(new BaseEventData(EventSystem.current), delegate (IPlinthMessageTarget x, BaseEventData y) { x.LoveUnhit(); });
        }
        else if (obj == HateContainer)
        {
            Vector3 rotation = HateContainer.transform.Find("Canvas").localRotation.eulerAngles;
            rotation.z = 0f;
            HateContainer.transform.Find("Canvas/button").localRotation = Quaternion.Euler(rotation);
            HateContainer.transform.Find("Canvas/button").GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f);
            SystemMessenger.Send<IPlinthMessageTarget>(new BaseEventData(EventSystem.current), delegate (IPlinthMessageTarget x, BaseEventData y) { x.HateUnhit(); });
        }
    }

    /// <summary>
    /// Waits delay seconds, then sets the named bool on obj's Animator. obj needs an Animator at
    /// that time.
    /// </summary>
    IEnumerator ActivateAnimatorWithDelay(GameObject obj,string param, float delay)
    {
        yield return new WaitForSeconds(delay);
        obj.GetComponent<Animator>().SetBool(param, true);
    }

    #endregion

    #region ISceneManagerMessageTarget

    /// <summary>
    /// PlinthUIController.DialogConfirm broadcasts the confirmations. They arrive here and change
    /// nothing on the plinth.
    /// </summary>
    public void LoveConfirmed()
    {

    }

    public void HateConfirmed()
    {
        
    }

    public void RepositionAR()
    {

    }

    #endregion
}

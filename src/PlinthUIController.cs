/*
 * Drives the plinth scene's on-screen UI from the config and from broadcast messages. Awake picks
 * which panels start visible for AR or gyro mode, then registers the object with SystemMessenger.
 * The first plane raycast swaps the scanning label for the first instruction, and a plane hit
 * swaps that for the second. Joypad input is relayed to ISafeUIMessageTarget listeners. A LoveHit
 * or HateHit opens a dialog after four seconds with matching text. Confirming it broadcasts
 * LoveConfirmed or HateConfirmed to IPlinthUIMessageTarget listeners.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.XR.iOS;
using Messenger;
using TMPro;
using HedgehogTeam.EasyTouch;

public class PlinthUIController : MonoBehaviour, ARKitMessages.IARMessageTarget, IPlinthMessageTarget, ISceneManagerMessageTarget, ISystemMessageTarget
{

    public GameObject instructionLabel;
    public GameObject instructionLabel2;
    public GameObject scanningLabel;
    public GameObject joypadPanel;
    public GameObject Dialog;
    public GameObject ScanAnimation;
    public GameObject LoadingUI;

    public float helpCountdown;

    /// <summary>
    /// Makes the label swap in OnPlaneRaycasted happen on the first raycast only.
    /// </summary>
    bool planeFound;
    /// <summary>
    /// Set by LoveHit or HateHit. DialogConfirm reads it to choose which confirmation to broadcast.
    /// </summary>
    bool love;

    SafeGameOptions config;

	public PlinthUIController ()
	{
	}

    void Awake()
    {
        ReadConfig();
        if (!config.isAR)
        {
            // Gyro mode starts with the loading UI and no joypad or scan animation. AR mode hides
            // the loading UI and keeps the scan animation only if isScanUIVisible is set.
            joypadPanel.SetActive(false);
            ScanAnimation.SetActive(false);
            LoadingUI.SetActive(true);
        }
        else
        {
            LoadingUI.SetActive(false);
            if(!config.isScanUIVisible)
            {
                ScanAnimation.SetActive(false);
            }
        }
        SystemMessenger.AddListener(gameObject);
    }

	// Use this for initialization
	void Start ()
    {  
        
    }
	
	// Update is called once per frame
	void Update ()
    {

    }

    void ReadConfig()
    {
        string str = PlayerPrefs.GetString("config");
        config = SafeGameOptions.CreateFromJSON(str);
    }

    #region UIMessages.IARMessageTarget

    public void Reset()
    {

    }
    #endregion //UIMessages.IARMessageTarget

    #region UIMessages.IARMessageTarget
    public void OnPlaneHit(Vector3 position)
    {
        instructionLabel.SetActive(false);
        instructionLabel2.SetActive(true);
    }

    public void OnPlaneRaycasted(Vector3 position)
    {
        if(!planeFound)
        {
            scanningLabel.SetActive(false);
            instructionLabel.SetActive(true);
            planeFound = true;
        }
    }

    public void OnJoypadMove(Vector2 vector)
    {
        // The joypad's y is sent as height and its x as rotation.
        SystemMessenger.Send<UIMessages.ISafeUIMessageTarget>(new BaseEventData(EventSystem.current), delegate (UIMessages.ISafeUIMessageTarget x, BaseEventData y) { x.JoypadSwipe(vector.y,vector.x); });
    }

    public void OnJoypadMoveEnd()
    {
        SystemMessenger.Send<UIMessages.ISafeUIMessageTarget>(new BaseEventData(EventSystem.current), delegate (UIMessages.ISafeUIMessageTarget x, BaseEventData y) { x.JoypadSwipeEnd(); });
    }
    #endregion //UIMessages.IARMessageTarget

    #region GyroMessages.IGyroMessageTarget

    public void SwitchToGyro()
    {
        LoadingUI.SetActive(true);
    }

    #endregion

    #region IPlinthMessageTarget

    public void LoveHit()
    {
        love = true;
        // The dialog opens 4 s after the touch, with text chosen by the kind of hit.
        StartCoroutine(OpenDialogWithDelay(4f, "Here’s a parcel we know you will love."));
    }

    public void HateHit()
    {
        love = false;
        StartCoroutine(OpenDialogWithDelay(4f, "Are you sure? Give it another crack."));      
    }

    /// <summary>
    /// Closing the dialog and broadcasting the choice happen in the same call. PlinthSceneManager
    /// latches the first confirmation and starts its success report.
    /// </summary>
    public void DialogConfirm()
    {
        Dialog.GetComponent<Animator>().SetBool("open", false);
        if(love == true)
        {
            SystemMessenger.Send<IPlinthUIMessageTarget>(new BaseEventData(EventSystem.current), delegate (IPlinthUIMessageTarget x, BaseEventData y) { x.LoveConfirmed(); });
        }
        else
        {
            SystemMessenger.Send<IPlinthUIMessageTarget>(new BaseEventData(EventSystem.current), delegate (IPlinthUIMessageTarget x, BaseEventData y) { x.HateConfirmed(); });
        }
    }

    public void DialogCancel()
    {
        // Cancel only closes the dialog. Nothing is broadcast, and PlinthController's choiceMade
        // stays latched, so touching the containers cannot make a new choice.
        Dialog.GetComponent<Animator>().SetBool("open", false);
    }

    public void LoveUnhit()
    {

    }

    public void HateUnhit()
    {

    }

    IEnumerator OpenDialogWithDelay(float seconds, string text)
    {
        yield return new WaitForSeconds(seconds);
        // The open flag and the text are set in the same frame. The dialog needs a child named
        // "Text" with a TextMeshProUGUI.
        Dialog.GetComponent<Animator>().SetBool("open", true);
        Dialog.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = text;
 
    }

    #endregion //IPlinthMessageTarget

    #region ISceneManagerMessageTarget

    public void RepositionAR()
    {

    }

    #endregion
}

/*
 * Drives the on-screen help and status UI of the safe puzzle from broadcast messages. AR plane
 * messages move the UI from scanning to instructions and show the lock panel. Lock, alarm and pane
 * messages step through the knob, panel, wire and final help canvases. A JSON config read from
 * PlayerPrefs on wake picks the AR or non-AR layout, and joypad input is relayed as SafeUI
 * messages.
 */
using Messenger;
using UIMessages;
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Input = UnityEngine.Input;
using System;
using ARKitMessages;
using Random = UnityEngine.Random;
using LockMessages;

public class ScreenUIController : MonoBehaviour, Messenger.IAlarmMessageTarget, IARMessageTarget, ILockMessageTarget, IKnobMessageTarget, ISafeMessageTarget, ISceneManagerMessageTarget, Messenger.ISystemMessageTarget {
    public GameObject safetyDevicesPanel;
    public GameObject instructionLabel;
    public GameObject instructionLabel2;
    public GameObject scanningLabel;
    public GameObject livesPanel;
    public GameObject timerPanel;
    public GameObject joypadPanel;
    public GameObject LoadingUI;
    public GameObject LockPanel;
    
    public TextMeshProUGUI DevicesActive;

    public GameObject ARHelpPanel;
    public GameObject KnobHelpCanvas;
    public GameObject WireHelpCanvas;
    public GameObject PanelHelpCanvas;
    public GameObject FinalHelpCanvas;
    public float helpCountdown;

    /// <summary>
    /// Devices left to disable. It starts at 2 and both Unlocked and AlarmDefused decrement it, so
    /// the second of those calls reaches 0 and shows the final help.
    /// </summary>
    private int safetyDevices = 2;
    private bool planeFound = false;
    private bool knobRotated = false;
    private bool alarmUsed = false;
    private SafeGameOptions config;
    
    void Awake() {
        // Must run before anything reads config; OnPlaneHit depends on it later.
        ReadConfig();

        Debug.Log(config.isAR);
        
        if (!config.isAR)
        {
            LoadingUI.SetActive(true);
            joypadPanel.SetActive(false);
        }
        else
        {
            LoadingUI.SetActive(false);
        }
        
        SystemMessenger.AddListener(gameObject);
    }

    // Use this for initialization
    void Start () {
		DevicesActive.text = safetyDevices.ToString();
	}

    void Update()
    {
        
    }

    void ReadConfig()
    {
        string data = PlayerPrefs.GetString("config");

        config = SafeGameOptions.CreateFromJSON(data);

    }

	public void AlarmDefused() {
	    safetyDevices--;
	    DevicesActive.text = safetyDevices.ToString();
	    alarmUsed = true;

	    // Example: if Unlocked has already taken the count from 2 to 1, this call takes it to 0
	    // and jumps to the final help. If this call comes first (2 to 1), the knob help is shown
	    // instead.
	    if (safetyDevices < 1)
	    {
	        WireHelpCanvas.SetActive(false);
	        KnobHelpCanvas.SetActive(false);
	        FinalHelpCanvas.SetActive(true);
	    }
	    else
	    {
	        KnobHelpCanvas.SetActive(true);
	        WireHelpCanvas.SetActive(false);
	        FinalHelpCanvas.SetActive(false);
	        PanelHelpCanvas.SetActive(false);
	    }
    }

	public void Unlocked() {
	    safetyDevices--;
	    DevicesActive.text = safetyDevices.ToString();
	    KnobHelpCanvas.SetActive(false);
	    // Panel help is shown first, then hidden again below if no devices remain.
	    PanelHelpCanvas.SetActive(true);
	    knobRotated = true;

	    if (safetyDevices < 1)
	    {
	        WireHelpCanvas.SetActive(false);
	        KnobHelpCanvas.SetActive(false);
	        PanelHelpCanvas.SetActive(false);
	        FinalHelpCanvas.SetActive(true);
	    }
    }

	public void Reset() {
        
    }

	public void OnPlaneHit(Vector3 position) {
	    ARHelpPanel.SetActive(false);
	    KnobHelpCanvas.SetActive(true);

	    // In non-AR mode the joypad stays hidden, as set in Awake.
	    if (config.isAR)
	    {
	        joypadPanel.SetActive(true);
	    }
	    
	    LockPanel.SetActive(true);
	    instructionLabel.SetActive(false);
	    instructionLabel2.SetActive(true);
    }

	public void OnPlaneRaycasted(Vector3 position) {
        
        // Only the first raycast swaps the scanning label for the instruction label; later
        // raycasts change nothing.
        if(!planeFound)
        {
            scanningLabel.SetActive(false);
            instructionLabel.SetActive(true);
            planeFound = true;
        }    
    }

    public void OnJoypadMove(Vector2 vector)
    {
        // The axes are passed swapped: vertical value first, then horizontal.
        SystemMessenger.Send<ISafeUIMessageTarget>(new BaseEventData(EventSystem.current), (x, y) =>
            x.JoypadSwipe(vector.y, vector.x));
    }
    public void OnJoypadMoveEnd()
    {
        SystemMessenger.Send<ISafeUIMessageTarget>(new BaseEventData(EventSystem.current), (x, y) =>
            x.JoypadSwipeEnd());
    }
    
    
    public void WrongWire() {
    }

    public void OnCurrentlySelectedChanged(int selected, bool resetting) {
    }

    public void Rotating() {
    }

    public void PaneRemoved() {
        // Removing the pane moves the help on from the panel to the wire.
        PanelHelpCanvas.SetActive(false);
        WireHelpCanvas.SetActive(true);
    }

    public void Accepted() {
    }

    public void SafeUIActive(bool active) {
    }

    private void ActivateFinalHelper()
    {
        WireHelpCanvas.SetActive(false);
        KnobHelpCanvas.SetActive(false);
        FinalHelpCanvas.SetActive(true);
    }

	public void PanelUIActive(bool active) {
    }

    public void SwitchToGyro()
    {
        // Gives the same UI state as a non-AR start: joypad hidden, loading UI shown.
        joypadPanel.SetActive(false);
        LoadingUI.SetActive(true);
    }

	public void SafeUnlocked() {
    }

	public void RepositionAR() {
    }
}

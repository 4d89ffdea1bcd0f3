/*
 * Runs the plinth scene from start to result. Awake reads the stored config and turns on either
 * the AR or the gyro scene root. In AR mode, Update animates a SCANNING label and shows a skip
 * button after ten seconds. In gyro mode, a coroutine broadcasts a plane hit with a zero vector
 * after a delay. Any plane hit ends scanning, stops the scene audio and starts a scanline fade
 * that LateUpdate carries out. The first LoveConfirmed or HateConfirmed latches the choice. After
 * FinalDelay it reports success with the result through AndroidUtils and quits. OnCancelScene
 * reports failure at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Messenger;
using UnityEngine.SceneManagement;
using UnityEngine.XR.iOS;
using TMPro;
using HedgehogTeam.EasyTouch;
using UnityEngine.UI;

public class PlinthSceneManager : MonoBehaviour, ARKitMessages.IARMessageTarget, IPlinthUIMessageTarget, ISystemMessageTarget {

    public GameObject GyroScene;
    public GameObject ARScene;
    public GameObject ObjectContainer;
    public Transform GyroContainerAnchor;
    public TextMeshProUGUI instructions;
    public ImageEffectScanlines imageEffect;
    public GameObject skipButton;
    public AudioClip GameOverTune;
    /// <summary>
    /// Seconds between a confirmed choice and the start of the Android success report.
    /// </summary>
    public float FinalDelay;

    /// <summary>
    /// Seconds between dot updates of the SCANNING label.
    /// </summary>
    float dotCooldown = 0.5f;
    float linesFadeOutTime = 2f;
    /// <summary>
    /// Number of dots written at the next update. It cycles 0, 1, 2, 3, 4, 5 and back to 0.
    /// </summary>
    int dotCounter;

    CalroraGameOptions config;

    bool scanning;
    bool visualizing;
    bool fadingOutLines;
    
    /// <summary>
    /// True only after LoveConfirmed. The result dictionaries read it to choose between "love" and
    /// "hate".
    /// </summary>
    bool love;

    /// <summary>
    /// Latched by the first confirmation, so only one success coroutine is ever started.
    /// </summary>
    bool choiceMade;

    float cooldown;

    /// <summary>
    /// Recorded only in InitializeAR. In gyro mode it stays 0, so the fade sets the strength to 0
    /// at once and then disables the effect.
    /// </summary>
    float initialScanLinesStrenght;

    float lerpTime;
    /// <summary>
    /// Seconds since the first Update. It drives the 10 s threshold for the skip button.
    /// </summary>
    float time;

    int lives;

	public PlinthSceneManager ()
	{
	}

    void Awake()
    {
        ReadConfig();
        // Exactly one scene root is activated, chosen by config.isAR.
        if (config.isAR)
        {
            ARScene.SetActive(true);
        }
        else
        {
            GyroScene.SetActive(true);
        }
        SystemMessenger.AddListener(gameObject);
    }

	// Use this for initialization
	void Start ()
    {
        if(config.isAR)
        {
            InitializeAR();
        }
        else
        {
            InitializeGyro();
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        time += Time.deltaTime;

        if (scanning)
        {
            cooldown -= Time.deltaTime;

            // When the cooldown runs out, the label is rebuilt with dotCounter dots. For example,
            // with dotCounter 3 it reads "SCANNING..." and dotCounter becomes 4. After five dots
            // it wraps to 0, so a full cycle is six updates, or 3 s at 0.5 s each.
            if(cooldown <= 0)
            {
                instructions.text = "SCANNING";
                for (int i = 0; i < dotCounter; i++)
                {
                    instructions.text += ".";
                }
                dotCounter++;
                if(dotCounter > 5)
                {
                    dotCounter = 0;
                }
                cooldown = dotCooldown;
            }
            // The skip button appears after 10 s of scanning. Once visualizing is set, the else
            // branch hides it again on every frame.
            if(time > 10)
            {
                skipButton.SetActive(true);
            }
        }
        else if(visualizing)
        {
            skipButton.SetActive(false);
        }
    }

    void InitializeAR()
    {
        if(!config.isSoundEnabled)
        {
            // AudioListener is static, so sound-off pauses and mutes all audio, not just this
            // object's.
            AudioListener.pause = true;
            AudioListener.volume = 0;
        }

        scanning = true;
        instructions.text = "SCANNING";
        // Captured before any fade starts, so LateUpdate can scale down from the configured
        // strength.
        initialScanLinesStrenght = imageEffect.scanLinesStrength;
    }

    void InitializeGyro()
    {
        EasyTouch.AddCamera(Camera.main, false);
        // Gyro mode has no plane detection. After 1.6 s, StartSceneWithDelay broadcasts OnPlaneHit
        // with a zero vector to every IARMessageTarget, this object included. This starts the
        // scene as if a plane were found.
        StartCoroutine(StartSceneWithDelay(1.6f));
        instructions.enabled = false;
        scanning = false;
        if (!config.isSoundEnabled)
        {
            AudioListener.pause = true;
            AudioListener.volume = 0;
        }
    }

    void LateUpdate()
    {
        if (fadingOutLines)
        {
            // Linear fade over linesFadeOutTime: at 0.5 s of 2 s, the strength is 75% of its start.
            // The effect is then disabled.
            if (lerpTime / linesFadeOutTime < 1f)
            {
                imageEffect.scanLinesStrength = initialScanLinesStrenght * (1 - (lerpTime / linesFadeOutTime));
                lerpTime += Time.deltaTime;
            }
            else
            {
                imageEffect.enabled = false;
                fadingOutLines = false;
            }
        }

    }

    IEnumerator StartSceneWithDelay(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        SystemMessenger.Send<ARKitMessages.IARMessageTarget>(new BaseEventData(EventSystem.current), delegate (ARKitMessages.IARMessageTarget x, BaseEventData y) { x.OnPlaneHit(new Vector3()); });
    }


    #region UIMessages.IARMessageTarget

    public void OnPlaneHit(Vector3 position)
    {
        // Ending scanning and setting visualizing means Update hides the skip button from now on.
        scanning = false;
        visualizing = true;
        GetComponent<AudioSource>().Stop();

        // Only sets a flag. LateUpdate does the fade over linesFadeOutTime and then disables the
        // image effect.
        HideScanlines();

    }

    void HideScanlines()
    {
        fadingOutLines = true;
    }

    public void OnPlaneRaycasted(Vector3 position)
    {
        // A raycast only stops the dot animation. visualizing stays false, so a skip button that
        // is already shown stays visible.
        scanning = false;
    }

    #endregion // UIMessages.IARMessageTarget

    #region Rp1bbUIMessages.IRp1arcadeUIMessageTarget

    public void onNoARTapped()
    {
        // Listeners switch to gyro first. Then ObjectContainer takes the gyro anchor's world
        // position and rotation.
        SystemMessenger.Send<ISceneManagerMessageTarget>(new BaseEventData(EventSystem.current), delegate (ISceneManagerMessageTarget x, BaseEventData y) { x.SwitchToGyro(); });
        ObjectContainer.transform.position = GyroContainerAnchor.position;
        ObjectContainer.transform.rotation = GyroContainerAnchor.rotation;
    }

    #endregion //Rp1bbUIMessages.IRp1arcadeUIMessageTarget

    #region IPlinthUIMessageTarget

    /// <summary>
    /// Cancel reports failure with a result and outcome "-1", then quits.
    /// </summary>
    public void OnCancelScene()
    {
        Dictionary<string, string> args = new Dictionary<string, string> ();
        args.Add("sceneName", "calrora");
        // love is false unless LoveConfirmed ran, so a cancel before any choice reports "hate".
        if(love)
        {
            args.Add("result", "love");
        }
        else
        {
            args.Add("result", "hate");
        }
        args.Add("outcome", "-1");
        AndroidUtils.SetResultMessage(false,args);
        AndroidUtils.QuitApp();
    }

    /// <summary>
    /// Reports outcome "1" for either choice. QuitApp is called one frame after SetResultMessage.
    /// </summary>
    IEnumerator ReturnSuccessToAndroid()
    {
        var args = new Dictionary<string, string>();
        args.Add("sceneName", "calrora");
        if (love)
        {
            args.Add("result", "love");
            args.Add("outcome", "1");
        }
        else
        {
            args.Add("result", "hate");
            args.Add("outcome", "1");
        }
        AndroidUtils.SetResultMessage(true, args);
        yield return null;
        AndroidUtils.QuitApp();

    }

    /// <summary>
    /// In AR mode this first restarts ARKit. It then builds the same arguments as the Android path,
    /// hands them to UnityIOSBridge.SendMessageToIOS and loads the "intro" scene.
    /// </summary>
    void ReturnSuccessToIos()
    {
        if(config.isAR)
        {
            RestartARKit();
        }
        var args = new Dictionary<string, string>();
        args.Add("sceneName", "calrora");
        if (love)
        {
            args.Add("result", "love");
            args.Add("outcome", "1");
        }
        else
        {
            args.Add("result", "hate");
            args.Add("outcome", "1");
        }
        UnityIOSBridge.SendMessageToIOS(true, args );
        UnityEngine.SceneManagement.SceneManager.LoadScene("intro");
    }

    #endregion //IPlinthUIMessageTarget

    void ReadConfig()
    {
        string str = PlayerPrefs.GetString("config");
        config = CalroraGameOptions.CreateFromJSON(str);
    }

    void PauseARKit()
    {
        UnityARSessionNativeInterface s =   UnityARSessionNativeInterface.GetARSessionNativeInterface();
        s.Pause();
    }
    void RestartARKit()
    {
        var config = new ARKitSessionConfiguration(UnityARAlignment.UnityARAlignmentGravity, true, true);
        // Re-runs the AR session with gravity alignment, removing existing anchors and resetting
        // tracking.
        UnityARSessionNativeInterface.GetARSessionNativeInterface().RunWithConfigAndOptions(config, UnityARSessionRunOption.ARSessionRunOptionRemoveExistingAnchors | UnityARSessionRunOption.ARSessionRunOptionResetTracking);
    }

    public void LoveConfirmed()
    {
        // Only the first confirmation counts. A later Love or Hate is ignored, and the result
        // cannot flip.
        if (!choiceMade)
        { 
            love = true;
            choiceMade = true;
            StartCoroutine(ReturnSuccessWithDelay(FinalDelay));         
            Debug.Log("LOVE");
        }
    }

    public void HateConfirmed()
    {
         if(!choiceMade)
        {
            choiceMade = true;
            love = false;
            StartCoroutine(ReturnSuccessWithDelay(FinalDelay));
            Debug.Log("HATE");
        }
    }

    /// <summary>
    /// After secs seconds, starts the Android success report, which ends by quitting the app.
    /// </summary>
    IEnumerator ReturnSuccessWithDelay(float secs)
    {
        yield return new WaitForSeconds(secs);
        StartCoroutine(ReturnSuccessToAndroid());
    }
}

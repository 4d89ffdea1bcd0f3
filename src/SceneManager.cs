/*
 * Runs one session of the safe scene. It reads options from PlayerPrefs, turns on the AR or gyro
 * scene, animates the scanning text and the scanline fade, counts down an optional timer and
 * tracks lives. It listens through SystemMessenger for AR, timer, parcel, alarm, knob and safe
 * messages, and it broadcasts lives and timer events. A tapped parcel reports outcome 1 to
 * Android. Timer expiry or running out of lives plays the game-over tune and reports outcome 0
 * three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.XR.iOS;
using Messenger;
using ARKitMessages;

public class SceneManager : MonoBehaviour, ARKitMessages.IARMessageTarget, ITimerManagerMessageTarget, ISafeParcelMessageTarget, IAlarmMessageTarget, IKnobMessageTarget, ISafeMessageTarget {

    public GameObject GyroScene;
    public GameObject ARScene;

    public GameObject ObjectContainer;

    public Transform GyroContainerAnchor;

    public TextMeshProUGUI instructions;
    public ImageEffectScanlines imageEffect;

    public GameObject skipButton;

    public float GameTimer;
    public AudioClip GameOverTune;

    /// <summary>
    /// dotCounter cycles from 0 to 5 and sets how many dots follow "SCANNING". dotCooldown is the
    /// number of seconds between text refreshes.
    /// </summary>
    private int dotCounter;
    private float dotCooldown = .5f;

    private SafeGameOptions config;

    /// <summary>
    /// scanning is set only on the AR path and clears on a plane hit or raycast. visualizing is set
    /// on a plane hit and hides the skip button.
    /// </summary>
    private bool scanning;
    private bool visualizing;
    private bool fadingOutLines;
    private bool hasTimer;

    /// <summary>
    /// Once set, gameOver stops the countdown and keeps LivesOver from starting a second game-over
    /// sequence.
    /// </summary>
    private bool gameOver;

    private bool unlocked;



    private float linesFadeOutTime = 2.0f;

    /// <summary>
    /// cooldown counts down to the next dot refresh. lerpTime holds the seconds spent fading the
    /// scanlines. time holds the seconds since updates began and gates the skip button.
    /// </summary>
    private float cooldown;
    private float initialScanLinesStrenght;
    private float lerpTime;
    private float time;



    /// <summary>
    /// lives is loaded from config only when a penalty option is on, and each decrement checks its
    /// own option first.
    /// </summary>
    private int lives;

    // Use this for initialization
    void Awake()
    {
        // This must run first because every branch below reads config.
        ReadConfig();

        if (config.isAR)
        {
            ARScene.SetActive(true);
        }
        else
        {
            GyroScene.SetActive(true);
        }

        // A timer of zero or less means no countdown: hasTimer stays false and GameTimer keeps its
        // Inspector value.
        if(config.timer > 0)
        {
            hasTimer = true;
            GameTimer = config.timer;
        }
        else {}

        // Registering in Awake puts this object on the messenger before any Start method sends
        // messages.
        SystemMessenger.AddListener(gameObject);

    }

    void Start()
    {

        if (config.isAR)
        {
            InitializeAR();
        }
        else
        {
            InitializeGyro();
        }

        // The lives display is turned on only when some mistake can cost a life, and it starts at
        // config.lives.
        if (config.isDialResetPenalized || config.isWrongWirePenalized)
        {
            SystemMessenger.Send<ILivesManagerMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.LivesSystemActive(true, config.lives));
            lives = config.lives;
        }
    }

    void Update()
    {
        time += Time.deltaTime;
        if (scanning)
        {
            cooldown -= Time.deltaTime;
            if (cooldown <= 0)
            {
                // The text is rebuilt on each tick. With dotCounter at 3 it reads "SCANNING...".
                // After the tick with five dots the counter goes to 6, wraps to 0, and the next
                // tick shows no dots.
                instructions.text = "SCANNING";
                for (int i = 0; i < dotCounter; i++)
                {
                    instructions.text = instructions.text + ".";
                }
                dotCounter++;
                if (dotCounter > 5)
                    dotCounter = 0;

                cooldown = dotCooldown;
            }

            // The skip button appears once more than 10 seconds have passed and the scan is still
            // running.
            if(time > 10)
            {
                skipButton.SetActive(true);
            }
        }
        else if (visualizing) {
            skipButton.SetActive(false);
        }

        if(hasTimer && !gameOver)
        {
            GameTimer -= Time.deltaTime;
            if(GameTimer <= 0)
            {
                // This is sent on every frame while the countdown is at or below zero and gameOver
                // is still false. TimerExpired below sets gameOver.
                SystemMessenger.Send<ITimerManagerMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.TimerExpired());
            }
        }
    }

    private void InitializeAR()
    {

        // Muting works through AudioListener, so it pauses and silences all audio, not only this
        // object's source.
        if (!config.isSoundEnabled) {
            AudioListener.pause = true;
            AudioListener.volume = 0.0f; 
        }

        scanning = true;

        instructions.text = "SCANNING";

        // The starting strength is saved so LateUpdate can fade from it down to zero.
        initialScanLinesStrenght = imageEffect.scanLinesStrength;
    }

    private void InitializeGyro()
    {
        EasyTouch.AddCamera(Camera.main, false);
        // Gyro mode has no plane detection, so it broadcasts a plane hit at the origin. Listeners
        // then start the same way they do after a real AR hit.
        SystemMessenger.Send<IARMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.OnPlaneHit(Vector3.zero));

        instructions.enabled = false;
        scanning = false;

        if (!config.isSoundEnabled)
        {
            AudioListener.pause = true;
            AudioListener.volume = 0.0f;
        }
    }

    void LateUpdate()
    {
        if (fadingOutLines)
        {
            // The fade is linear. With linesFadeOutTime at 2 and lerpTime at 0.5, strength is 75%
            // of the initial value. When the ratio reaches 1 the effect is disabled and the fade
            // stops.
            if (lerpTime / linesFadeOutTime < 1)
            {
                imageEffect.scanLinesStrength = initialScanLinesStrenght * (1.0f - (lerpTime / linesFadeOutTime));
                lerpTime += Time.deltaTime;
            }
            else
            {
                imageEffect.enabled = false;
                fadingOutLines = false;
            }
        }
    }
    #region AR messages
    /// <summary>
    /// Ends scanning, stops this object's audio and starts the scanline fade. The countdown
    /// restarts from the full config value, so time spent scanning does not count.
    /// </summary>
    public void OnPlaneHit(Vector3 position)
    {
        scanning = false;
        visualizing = true;

        GetComponent<AudioSource>().Stop();

        HideScanlines();

        if (hasTimer)
        {
            GameTimer = config.timer;
            SystemMessenger.Send<ITimerManagerMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.TimerStarted(GameTimer));
        }
    }
    private void HideScanlines()
    {
        fadingOutLines = true;
    }
    /// <summary>
    /// Only scanning stops here; visualizing and the timer wait for OnPlaneHit.
    /// </summary>
    public void OnPlaneRaycasted(Vector3 position)
    {
        scanning = false;
    }
    #endregion

    /// <summary>
    /// Broadcasts the switch to gyro mode, then moves the object container onto the gyro anchor's
    /// position and rotation.
    /// </summary>
    public void onNoARTapped()
    {

        SystemMessenger.Send<ISceneManagerMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.SwitchToGyro());
        ObjectContainer.transform.position = GyroContainerAnchor.position;
        ObjectContainer.transform.rotation = GyroContainerAnchor.rotation;
    }

    /// <summary>
    /// Cancelling reports outcome -1 with a false flag and quits right away, with no frame in
    /// between.
    /// </summary>
    public void OnCancelScene()
    {
        
        var myData = new Dictionary<string, string>() {
                    { "sceneName", "safe" },
                    { "outcome", "-1"}
                };
      
            AndroidUtils.SetResultMessage(false, myData);

        AndroidUtils.QuitApp();
               
    }

    void ReturnFailure()
    {
        StartCoroutine(ReturnFailureToAndroid());
    }

    /// <summary>
    /// Sets the result, yields one frame, then quits, so QuitApp runs on the following frame.
    /// </summary>
    IEnumerator ReturnSuccessToAndroid()
    {
        var myData = new Dictionary<string, string>() {
                    { "sceneName", "safe" },
                    { "outcome", "1"}
                };
        AndroidUtils.SetResultMessage(true, myData);

        yield return null;

        AndroidUtils.QuitApp();
    }
    IEnumerator ReturnFailureToAndroid()
    {
        var myData = new Dictionary<string, string>() {
                    { "sceneName", "safe" },
                    { "outcome", "0"}
                };
        AndroidUtils.SetResultMessage(true, myData);

        yield return null;

        AndroidUtils.QuitApp();
    }

    /// <summary>
    /// In AR mode this resets tracking and then pauses the session. It then loads the "intro" scene
    /// and sends the outcome through the iOS bridge.
    /// </summary>
    void ReturnSuccessToIos()
    {
        if (config.isAR)
        { 
            RestartARKit();

            PauseARKit();
        }
        UnityEngine.SceneManagement.SceneManager.LoadScene("intro");

        var myData = new Dictionary<string, string>() {
                    { "sceneName", "safe" },
                    { "outcome", "1"}
                };

        UnityIOSBridge.SendMessageToIOS(true, myData);
    }

    void ReturnFailureToIos()
    {
        if (config.isAR)
        {
            RestartARKit();
            PauseARKit();
        }
        UnityEngine.SceneManagement.SceneManager.LoadScene("intro");

        var myData = new Dictionary<string, string>() {
                    { "sceneName", "safe" },
                    { "outcome", "0"}
                };

        UnityIOSBridge.SendMessageToIOS(true, myData);
    }




    #region timer messages
    public void TimerStarted(float seconds) { }
    public void TimerChanged(float seconds) { }
    /// <summary>
    /// Marks the game over and starts GameOver, which reports failure three seconds later. The
    /// game-over tune plays once, half a second from now.
    /// </summary>
    public void TimerExpired()
    {
        gameOver = true;
        StartCoroutine(GameOver());
        GetComponent<AudioSource>().clip = GameOverTune;
        GetComponent<AudioSource>().loop = false;
        GetComponent<AudioSource>().volume = 1.0f;
        GetComponent<AudioSource>().PlayDelayed(.5f);
    }
    public void TimerPaused() { }
    #endregion

    #region safe parcel messages
    /// <summary>
    /// A parcel tap is the success path here; it reports outcome 1 to Android.
    /// </summary>
    public void ParcelTapped() {

        StartCoroutine(ReturnSuccessToAndroid());

    }
    #endregion

    /// <summary>
    /// Every option comes from the JSON string stored under the "config" key.
    /// </summary>
    private void ReadConfig()
    {
        string configData = PlayerPrefs.GetString("config");
        config = SafeGameOptions.CreateFromJSON(configData);
    }

    private void PauseARKit()
    {
        UnityARSessionNativeInterface.GetARSessionNativeInterface().Pause();
    }

    private void RestartARKit()
    {
        // Reruns with gravity alignment, resets tracking and removes existing anchors, so the next
        // run starts with no earlier anchors.
        ARKitSessionConfiguration configuration = new ARKitSessionConfiguration(UnityARAlignment.UnityARAlignmentGravity, true, true);
        UnityARSessionNativeInterface.GetARSessionNativeInterface().RunWithConfigAndOptions(configuration, UnityARSessionRunOption.ARSessionRunOptionResetTracking | UnityARSessionRunOption.ARSessionRunOptionRemoveExistingAnchors);
    }

    IEnumerator GameOver()
    {

        yield return new WaitForSeconds(3.0f);
        ReturnFailure();
    }

    #region alarm messages
    /// <summary>
    /// A wrong wire costs one life only when that penalty is on. For example, lives at 1 drops to
    /// 0, and LivesOver runs.
    /// </summary>
    public void WrongWire() {
        if (config.isWrongWirePenalized)
        {
            lives--;
            SystemMessenger.Send<ILivesManagerMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.LivesChanged(lives));


            if (lives <= 0)
            {
                LivesOver();
            }
        }
    }

    public void AlarmDefused() { }
    #endregion

    #region safe knob messages
    public void OnCurrentlySelectedChanged(int selected, bool resetting) { }
    /// <summary>
    /// A dial reset costs a life under the same rule as a wrong wire, using its own penalty flag.
    /// </summary>
    public void Reset()
    {
        if (config.isDialResetPenalized)
        {
            lives--;
            SystemMessenger.Send<ILivesManagerMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.LivesChanged(lives));

            if (lives <= 0)
            {
                LivesOver();
            }
        }
    }

    void IKnobMessageTarget.Rotating() { }
    #endregion

    void LivesOver()
    {
        // Once SafeUnlocked has arrived, running out of lives no longer ends the game, and a game
        // already over is not ended again.
        if (!unlocked && !gameOver)
        {
            gameOver = true;
            StartCoroutine(GameOver());
            GetComponent<AudioSource>().clip = GameOverTune;
            GetComponent<AudioSource>().loop = false;
            GetComponent<AudioSource>().volume = 1.0f;
            GetComponent<AudioSource>().PlayDelayed(.5f);
        }
    }
    public void PaneRemoved()
    {
        
    }

    public void SafeUIActive(bool active) { }
    public void PanelUIActive(bool active) { }
    /// <summary>
    /// From here on, losing lives no longer ends the game.
    /// </summary>
    public void SafeUnlocked()
    {
        unlocked = true;
    }
}

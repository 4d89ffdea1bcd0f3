/*
 * Runs the gun scene's flow around plane detection and reports its outcome to the host app. Awake
 * reads a JSON config from PlayerPrefs and mutes all audio when sound is off. Start plays the
 * scanner clip. A plane hit stops that clip and starts a two-second fade of the scanline effect,
 * which LateUpdate then runs. If no plane is found within ten seconds, Update shows a skip button.
 * A parcel hit or a skip sends outcome "1" to Android and quits, while a cancel sends "-1".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ARKitMessages;
using ProjectileMessages;
using Messenger;
using UnityEngine.XR.iOS;
using UnityEngine.Analytics;

public class GunSceneManager : MonoBehaviour, IARMessageTarget, IProjectileMessageTarget, ISystemMessageTarget
{
    public ImageEffectScanlines lines;
    public AudioClip scannerAudio;
    public GameObject ARCameraManagerPrefab;
    public GameObject skipButton;
    public float time;

    private float linesFadeOutTime = 2f;
    /// <summary>
    /// Strength captured in Start, used as the starting point of the linear fade.
    /// </summary>
    private float initialScanLinesStrenght;
    private float lerpTime;
    private bool fadingOutLines;
    private bool planeFound;

    private DroneGameOptions config;

    void Awake()
    {
        SystemMessenger.AddListener(this.gameObject);

        ReadConfig();
        if( !config.isSoundEnabled )
        {
            AudioListener.pause = true;
            AudioListener.volume = 0;
        }
    }

    // Use this for initialization
    void Start()
    {
        initialScanLinesStrenght = lines.scanLinesStrength;
        //play audio
        this.GetComponent<AudioSource>().clip = scannerAudio;
        this.GetComponent<AudioSource>().Play();
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        // time is public, so any value set in the Inspector counts toward the ten seconds. The
        // else branch hides the button on every frame once a plane is found, even after the ten
        // seconds have passed.
        if(time > 10 && !planeFound)
        {
            skipButton.SetActive(true);
        }
        else{
            skipButton.SetActive(false);
        }
    }

    void LateUpdate()
    {
        if (fadingOutLines)
        {
            // Linear fade: with a starting strength of 4, lerpTime 0.5 gives 4 * (1 - 0.25) = 3.
            // Once lerpTime reaches 2, the effect is disabled and the fade stops.
            if ((lerpTime / linesFadeOutTime) < 1)
            {
                lines.scanLinesStrength = initialScanLinesStrenght * (1 - lerpTime / linesFadeOutTime);
                lerpTime += Time.deltaTime;
            }
            else
            {
                lines.enabled = false;
                fadingOutLines = false;
            }
        }
    }

    #region IARMessageTarget implementation

    public void OnPlaneHit(Vector3 position)
    {
        // Only sets flags; the fade itself runs in LateUpdate.
        fadingOutLines = true;
        planeFound = true;

        this.GetComponent<AudioSource>().Stop();
    }


    public void OnPlaneRaycasted(Vector3 position)
    {

    }

    #endregion

    #region IProjectileMessageTarget

    public void OnParcelHit()
    {
        StartCoroutine(ReturnSuccessToAndroid());
        TriggerAnalytic("Success");
    }

    private IEnumerator ReturnSuccessToAndroid()
    {
        // outcome "1" marks success, matching the "-1" sent on cancel.
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("sceneName", "drones");
        args.Add("outcome", "1");

        AndroidUtils.SetResultMessage(true, args);
        
        // The result is set before this one-frame wait, so it is in place before QuitApp runs on
        // the next frame.
        yield return null;

        AndroidUtils.QuitApp();
    }

    private IEnumerator ReturnSuccessToIos()
    {
        yield return new WaitForSeconds(3);

        if (config.isAR)
        {
            RestartARKit();
            PauseARKit();
        }

        UnityEngine.SceneManagement.SceneManager.LoadScene("intro");

        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("sceneName", "drones");
        args.Add("outcome", "1");

        UnityIOSBridge.SendMessageToIOS(true, args);
    }


    #endregion

    #region ISystemMessageTarget
    public void OnCancelScene()
    {
        TriggerAnalytic("Cancel");
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("sceneName", "drones");
        args.Add("outcome", "-1");

        // Unlike the success path, this sets the result and quits in the same call, with no frame
        // in between.
        AndroidUtils.SetResultMessage(false, args);
        AndroidUtils.QuitApp();
    }
    #endregion

    public void OnSkip()
    {
        StartCoroutine(ReturnSuccessToAndroid());
    }

    private void ReadConfig()
    {
        var configString = PlayerPrefs.GetString("config");
        config = DroneGameOptions.CreateFromJSON(configString);
    }

    private void TriggerAnalytic(string eventName)
    {
        // Fires every AnalyticsTracker on this GameObject whose eventName matches exactly. If none
        // match, nothing is sent.
        AnalyticsTracker[] analyticsTrackers = GetComponents<AnalyticsTracker>();
        foreach (AnalyticsTracker at in analyticsTrackers)
        {
            if (at.eventName == eventName)
            {
                at.TriggerEvent();
            }
        }
    }

    private void PauseARKit()
    {
        var session = UnityEngine.XR.iOS.UnityARSessionNativeInterface.GetARSessionNativeInterface();

        session.Pause();
    }

    private void RestartARKit()
    {

        ARKitSessionConfiguration config = new ARKitSessionConfiguration
        (
            UnityARAlignment.UnityARAlignmentGravity,
            true,
            true
        );
        var session = UnityEngine.XR.iOS.UnityARSessionNativeInterface.GetARSessionNativeInterface();

        // Removes existing anchors and resets tracking, so the session restarts from a fresh world
        // origin.
        session.RunWithConfigAndOptions(config, UnityARSessionRunOption.ARSessionRunOptionRemoveExistingAnchors | UnityARSessionRunOption.ARSessionRunOptionResetTracking);
    }


}

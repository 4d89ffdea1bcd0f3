/*
 * Handles the scene's timing and exit. It registers with SystemMessenger and shows a skip button
 * after ten seconds. On cancel or skip it reports a result dictionary through AndroidUtils before
 * quitting the app.
 */
using System.Collections.Generic;
using ARKitMessages;
using Messenger;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.XR.iOS;
using TMPro;

public class AndroidSafeSceneManager : MonoBehaviour, IARMessageTarget{
    public TextMeshProUGUI instructions;
    private int dotCounter;
    private float dotCooldown = 0.5f;
    private bool scanning;
    private bool visualizing;

    private bool fadingOutLines;
    private float linesFadeOutTime = 2.0f;

    public GameObject skipButton;

    private float cooldown;
    private float lerpTime;

    private float timeSinceStart;

    void Awake()
    {
        SystemMessenger.AddListener(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Sends OnPlaneHit with a zero vector to IARMessageTarget listeners at once, without
        // waiting for a detected plane.
        SystemMessenger.Send<IARMessageTarget>(
            new BaseEventData(EventSystem.current),
            (x, y) => {x.OnPlaneHit(new Vector3());});
        scanning = false;
    }

    // Update is called once per frame
    void Update()
    {
        timeSinceStart += Time.deltaTime;
        if(scanning)
        {
        }
        else if(visualizing)
        {
        }
        // timeSinceStart sums frame times, so the skip button appears once more than ten seconds
        // have passed and is re-activated every frame after that.
        if(timeSinceStart > 10)
        {
            skipButton.SetActive(true);
        }
    }

    public void OnPlaneHit(Vector3 position)
    {
        scanning = false;
        visualizing = true;
        // Needs an AudioSource on this object; a plane hit stops its sound and flags the scan
        // lines to fade.
        GetComponent<AudioSource>().Stop();
        HideScanlines();
    }

    private void HideScanlines()
    {
        fadingOutLines = true;
    }

    public void OnPlaneRaycasted(Vector3 position){}

    public void OnCancelScene()
    {
        Dictionary<string, string> r = new Dictionary<string, string>();
        r.Add("sceneName","safe");
        // Cancel reports failure with outcome "-1" and skip reports success with outcome "1", both
        // tagged with sceneName "safe"; the result is set before QuitApp is called.
        r.Add("outcome","-1");
        AndroidUtils.SetResultMessage(false,r);
        AndroidUtils.QuitApp();
    }

    public void OnSkip()
    {
        Dictionary<string, string> r = new Dictionary<string, string>();
        r.Add("sceneName","safe");
        r.Add("outcome","1");
        AndroidUtils.SetResultMessage(true, r);
        AndroidUtils.QuitApp();
    }
}

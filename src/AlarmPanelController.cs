/*
 * Runs a wire-cutting alarm puzzle. At start it hides the cut-wire models and picks one of five
 * intact wire objects as the correct one, either at random or from the color in the JSON options
 * stored in PlayerPrefs. It then shows a matching hint on the note text. Wire cutting only works
 * once OnScrewUnscrewed has set panelRemoved after enough screws are undone. OnCuttableCut then
 * swaps a wire's intact model for its cut model, plays effects, and reports success or failure
 * through the inspector UnityEvents and by broadcasting to IAlarmMessageTarget listeners through
 * SystemMessenger.
 */
using System.Collections;
using System.Collections.Generic;
using Messenger;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class AlarmPanelController : MonoBehaviour
{
    /// <summary>
    /// Each color has an intact (Close) and a cut (Open) object; the Close objects are also the
    /// identities that OnCuttableCut and successWire are compared against.
    /// </summary>
    public GameObject BlueWireClose;
    public GameObject BlueWireOpen;
    public GameObject GreenWireClose;
    public GameObject GreenWireOpen;
    public GameObject BrownWireClose;
    public GameObject BrownWireOpen;
    public GameObject RedWireClose;
    public GameObject RedWireOpen;
    public GameObject YellowWireClose;
    public GameObject YellowWireOpen;
    /// <summary>
    /// Hint pools per color; one entry from the correct wire's pool is shown on postit, so each
    /// pool must hold at least one entry or the index-0 lookup fails.
    /// </summary>
    public string[] redHints;
    public string[] blueHints;
    public string[] yellowHints;
    public string[] greenHints;
    public string[] brownHints;
    /// <summary>
    /// Set once a wire is cut so that a second cut event on the same wire is ignored; nothing
    /// clears them.
    /// </summary>
    private bool bluecut = false;
    private bool redcut = false;
    private bool yellowcut = false;
    private bool greencut = false;
    private bool browncut = false;

    public GameObject panel;

    /// <summary>
    /// Stays false until the fourth screw is undone; while false, every cut event is dropped.
    /// </summary>
    private bool panelRemoved;
    private int screwCount;

    /// <summary>
    /// Holds the Close object of the correct wire and is matched by reference in OnCuttableCut.
    /// </summary>
    private GameObject successWire;
    public TextMeshProUGUI postit;

    private SafeGameOptions config;

    public GameObject wireCutVFX;
    public AudioClip wrongWireSnipSound;
    public AudioClip correctWireSnipSound;

    /// <summary>
    /// Raised next to the SystemMessenger broadcasts; every cut of a non-correct wire raises
    /// wrongWireCut, and cuts are still accepted after the alarm is defused.
    /// </summary>
    public UnityEvent alarmDefused;
    public UnityEvent wrongWireCut;

    // Start is called before the first frame update
    void Start()
    {
        // All cut models start hidden so only the intact wires show; ReadConfig must run before
        // the branch below reads config.
        BlueWireOpen.SetActive(false);
        RedWireOpen.SetActive(false);
        YellowWireOpen.SetActive(false);
        GreenWireOpen.SetActive(false);
        BrownWireOpen.SetActive(false);
        ReadConfig();
        if (config.isWireRandom == true)
        {
            GenerateRandomSuccessWire();
        }
        else
        {
            SetSuccessWireFromConfig();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void GenerateRandomSuccessWire()
    {
        // Float Random.Range includes both bounds and Mathf.Round sends halves to the even
        // neighbour, so -0.5 gives 0 and 4.5 gives 4; each value 0 to 4 covers a width-one
        // interval, e.g. 2.3 rounds to 2 and picks yellow.
        int result = (int)Mathf.Round(Random.Range(-0.5f, 4.5f));
        switch(result)
        {
            case 0:
                successWire = BlueWireClose;
                // Random.Range with int arguments excludes the upper bound, so the index runs from
                // 0 to Length - 1; the Mathf.Round around it leaves the integer unchanged.
                postit.text = blueHints[(int)Mathf.Round(Random.Range(0, blueHints.Length))];
                break;
            case 1:
                successWire = RedWireClose;
                postit.text = redHints[(int)Mathf.Round(Random.Range(0, redHints.Length))];
                break;
            case 2:
                successWire = YellowWireClose;
                postit.text = yellowHints[(int)Mathf.Round(Random.Range(0, yellowHints.Length))];
                break;
            case 3:
                successWire = GreenWireClose;
                postit.text = greenHints[(int)Mathf.Round(Random.Range(0, greenHints.Length))];
                break;
            case 4:
                successWire = BrownWireClose;
                postit.text = brownHints[(int)Mathf.Round(Random.Range(0, brownHints.Length))];
                break;
            default:
                successWire = RedWireClose;
                postit.text = redHints[(int)Mathf.Round(Random.Range(0, redHints.Length))];
                break;
        }
    }

    private void ReadConfig()
    {
        // Options come from the JSON string saved in PlayerPrefs under "config"; this class reads
        // only isWireRandom and wireColor from it.
        var jsonString = PlayerPrefs.GetString("config");
        config = SafeGameOptions.CreateFromJSON(jsonString);
    }

    private void SetSuccessWireFromConfig()
    {
        // Colors are matched exactly against lowercase names; any other value, including null or
        // an uppercase name, falls back to the red wire.
        switch(config.wireColor)
        {
            case "blue":
                successWire = BlueWireClose;
                postit.text = blueHints[(int)Mathf.Round(Random.Range(0, blueHints.Length))];
                break;
            case "red":
                successWire = RedWireClose;
                postit.text = redHints[(int)Mathf.Round(Random.Range(0, redHints.Length))];
                break;
            case "yellow":
                successWire = YellowWireClose;
                postit.text = yellowHints[(int)Mathf.Round(Random.Range(0, yellowHints.Length))];
                break;
            case "green":
                successWire = GreenWireClose;
                postit.text = greenHints[(int)Mathf.Round(Random.Range(0, greenHints.Length))];
                break;
            case "brown":
                successWire = BrownWireClose;
                postit.text = brownHints[(int)Mathf.Round(Random.Range(0, brownHints.Length))];
                break;
            default:
                successWire = RedWireClose;
                postit.text = redHints[(int)Mathf.Round(Random.Range(0, redHints.Length))];
                break;
        }
    }

    public void OnCuttableCut(GameObject obj)
    {
        // Cut events that arrive before the panel is removed are dropped without any feedback.
        if(panelRemoved)
        {
            // Each color block checks its own wire, so an object that matches no Close wire does
            // nothing.
            if(obj == BlueWireClose && !bluecut)
            {
                BlueWireOpen.SetActive(true);
                BlueWireClose.SetActive(false);
                // The effect is spawned at the wire's position and removed two seconds later by
                // the coroutine helper below.
                GameObject vfx = Instantiate(wireCutVFX);
                vfx.transform.position = BlueWireOpen.transform.position;
                DestroyGameObject(vfx, 2);
                bluecut = true;
                GetComponent<AudioSource>().Play();
                // Success plays the correct-snip clip, raises alarmDefused and broadcasts
                // AlarmDefused to registered IAlarmMessageTarget listeners such as the camera
                // mover.
                if (successWire == BlueWireClose)
                {
                    GetComponent<AudioSource>().clip = correctWireSnipSound;
                    GetComponent<AudioSource>().Play();
                    alarmDefused.Invoke();
                    SystemMessenger.Send<IAlarmMessageTarget>(
                        new BaseEventData(EventSystem.current),
                        (x, y) => {x.AlarmDefused();});
                }
                else
                {
                    // Any other wire counts as wrong: the wrong-snip clip plays, wrongWireCut is
                    // raised and WrongWire is broadcast.
                    wrongWireCut.Invoke();
                    GetComponent<AudioSource>().clip = wrongWireSnipSound;
                    GetComponent<AudioSource>().Play();
                    SystemMessenger.Send<IAlarmMessageTarget>(
                        new BaseEventData(EventSystem.current),
                        (x, y) => {x.WrongWire();});
                }
            }

            if(obj == RedWireClose && !redcut)
            {
                RedWireOpen.SetActive(true);
                RedWireClose.SetActive(false);
                GameObject vfx = Instantiate(wireCutVFX);
                vfx.transform.position = RedWireOpen.transform.position;
                DestroyGameObject(vfx, 2);
                redcut = true;
                GetComponent<AudioSource>().Play();
                if (successWire == RedWireClose)
                {
                    GetComponent<AudioSource>().clip = correctWireSnipSound;
                    GetComponent<AudioSource>().Play();
                    alarmDefused.Invoke();
                    SystemMessenger.Send<IAlarmMessageTarget>(
                        new BaseEventData(EventSystem.current),
                        (x, y) => {x.AlarmDefused();});
                }
                else
                {
                    GetComponent<AudioSource>().clip = wrongWireSnipSound;
                    GetComponent<AudioSource>().Play();
                    wrongWireCut.Invoke();
                    SystemMessenger.Send<IAlarmMessageTarget>(
                        new BaseEventData(EventSystem.current),
                        (x, y) => {x.WrongWire();});
                }
            }

            if(obj == YellowWireClose && !yellowcut)
            {
                YellowWireOpen.SetActive(true);
                YellowWireClose.SetActive(false);
                GameObject vfx = Instantiate(wireCutVFX);
                vfx.transform.position = YellowWireClose.transform.position;
                DestroyGameObject(vfx, 2);
                yellowcut = true;
                if (successWire == YellowWireClose)
                {
                    GetComponent<AudioSource>().clip = correctWireSnipSound;
                    GetComponent<AudioSource>().Play();
                    alarmDefused.Invoke();
                    SystemMessenger.Send<IAlarmMessageTarget>(
                        new BaseEventData(EventSystem.current),
                        (x, y) => {x.AlarmDefused();});
                }
                else
                {
                    GetComponent<AudioSource>().clip = wrongWireSnipSound;
                    GetComponent<AudioSource>().Play();
                    wrongWireCut.Invoke();
                    SystemMessenger.Send<IAlarmMessageTarget>(
                        new BaseEventData(EventSystem.current),
                        (x, y) => {x.WrongWire();});
                }
            }

            if(obj == GreenWireClose && !greencut)
            {
                GreenWireOpen.SetActive(true);
                GreenWireClose.SetActive(false);
                GameObject vfx = Instantiate(wireCutVFX);
                vfx.transform.position = GreenWireClose.transform.position;
                DestroyGameObject(vfx, 2);
                greencut = true;
                if (successWire == GreenWireClose)
                {
                    GetComponent<AudioSource>().clip = correctWireSnipSound;
                    GetComponent<AudioSource>().Play();
                    alarmDefused.Invoke();
                    SystemMessenger.Send<IAlarmMessageTarget>(
                        new BaseEventData(EventSystem.current),
                        (x, y) => {x.AlarmDefused();});
                }
                else
                {
                    GetComponent<AudioSource>().clip = wrongWireSnipSound;
                    GetComponent<AudioSource>().Play();
                    wrongWireCut.Invoke();
                    SystemMessenger.Send<IAlarmMessageTarget>(
                        new BaseEventData(EventSystem.current),
                        (x, y) => {x.WrongWire();});
                }
            }

            if(obj == BrownWireClose && !browncut)
            {
                BrownWireOpen.SetActive(true);
                BrownWireClose.SetActive(false);
                GameObject vfx = Instantiate(wireCutVFX);
                vfx.transform.position = BrownWireClose.transform.position;
                DestroyGameObject(vfx, 2);
                browncut = true;
                if (successWire == BrownWireClose)
                {
                    GetComponent<AudioSource>().clip = correctWireSnipSound;
                    GetComponent<AudioSource>().Play();
                    alarmDefused.Invoke();
                    SystemMessenger.Send<IAlarmMessageTarget>(
                        new BaseEventData(EventSystem.current),
                        (x, y) => {x.AlarmDefused();});
                }
                else
                {
                    GetComponent<AudioSource>().clip = wrongWireSnipSound;
                    GetComponent<AudioSource>().Play();
                    wrongWireCut.Invoke();
                    SystemMessenger.Send<IAlarmMessageTarget>(
                        new BaseEventData(EventSystem.current),
                        (x, y) => {x.WrongWire();});
                }
            }
        }
    }

    public void OnTouchableTouched(GameObject obj)
    {
    }

    public void OnScrewUnscrewed()
    {
        // Each call counts one screw; because the check is greater than three, counts 1, 2 and 3
        // do nothing and the fourth call releases the panel.
        screwCount++;
        if(screwCount > 3)
        {
            // Adding a Rigidbody hands the panel to physics, and enabling QuickDrag lets the
            // player drag it away; this block runs again on every later call.
            panel.AddComponent<Rigidbody>();
            panel.GetComponent<HedgehogTeam.EasyTouch.QuickDrag>().enabled = true;
            // Setting panelRemoved is what lets OnCuttableCut act on wires; PaneRemoved is
            // broadcast to the alarm listeners at the same moment.
            panelRemoved = true;
            SystemMessenger.Send<IAlarmMessageTarget>(
                new BaseEventData(EventSystem.current),
                (x, y) => {x.PaneRemoved();});
        }
    }

    public void DestroyGameObject(GameObject O, float seconds)
    {
        // The delay runs as a coroutine owned by this component, so the Destroy only happens while
        // this object stays active.
        StartCoroutine(DestroyWithTime(O, seconds));
    }
    IEnumerator DestroyWithTime(GameObject O, float secs)
    {
        // WaitForSeconds uses scaled game time, so a time scale of zero postpones the Destroy.
        yield return new WaitForSeconds(secs);
        Destroy(O);
    }
}

/*
 * Runs a three-switch power puzzle. Each touched switch flips its handle's X rotation and toggles
 * one or two of three flags. Every frame, the three lights show those flags until all of them are
 * off. At that point powerOff fires once and the lights stop updating.
 */
using UnityEngine;
using UnityEngine.Events;

public class powerUnitController : MonoBehaviour
{
    public GameObject switch1, switch2, switch3, Light1, Light2, Light3;

    public Material lightOn, lightOff;

    public bool oneOn, twoOn, threeOn;

    public UnityEvent powerOff;

    /// <summary>
    /// Cleared once powerOff fires, so the event is raised only once and the lights keep their last
    /// materials.
    /// </summary>
    private bool active = true;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            if (oneOn)
            {
                Light1.GetComponent<Renderer>().material = lightOn;
            }
            else
            {
                Light1.GetComponent<Renderer>().material = lightOff;
            }
            if (twoOn)
            {
                Light2.GetComponent<Renderer>().material = lightOn;
            }
            else
            {
                Light2.GetComponent<Renderer>().material = lightOff;
            }
            if (threeOn)
            {
                Light3.GetComponent<Renderer>().material = lightOn;
            }
            else
            {
                Light3.GetComponent<Renderer>().material = lightOff;
            }
            // Example: with only twoOn true, touching switch1 clears it, so all flags are false
            // and powerOff fires on the next frame.
            if (oneOn == false && twoOn == false && threeOn == false)
            {
                powerOff.Invoke();
                active = false;
            }
        }
    }

    /// <summary>
    /// switch1 toggles light two, switch2 toggles lights one and two, and switch3 toggles lights
    /// three and one.
    /// </summary>
    public void OnTouchableTouched(GameObject obj)
    {
        if (obj == switch1)
        {
            twoOn = !twoOn;
            Vector3 temp = switch1.transform.localRotation.eulerAngles;
            // Negating the X Euler angle mirrors the handle, so 30 becomes 330 and a second touch
            // turns it back to 30.
            temp.x = -temp.x;
            switch1.transform.localRotation = Quaternion.Euler(temp);
        }
        if (obj == switch2)
        {
            oneOn = !oneOn;
            twoOn = !twoOn;
            Vector3 temp = switch2.transform.localRotation.eulerAngles;
            temp.x = -temp.x;
            switch2.transform.localRotation = Quaternion.Euler(temp);
        }
        if (obj == switch3)
        {
            threeOn = !threeOn;
            oneOn = !oneOn;
            Vector3 temp = switch3.transform.localRotation.eulerAngles;
            temp.x = -temp.x;
            switch3.transform.localRotation = Quaternion.Euler(temp);
        }
    }


}

/*
 * Sets a lamp's colour and brightness together with the emission of its glass, with one method for
 * each state: on, red, green and off.
 */
using UnityEngine;

public class LightController : MonoBehaviour
{
    public Light light;
    public GameObject glass;

    public float OnIntensity;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LightOn()
    {
        // Renderer.material gives this renderer its own material instance, so other objects that
        // share the material keep their emission.
        glass.GetComponent<Renderer>().material.SetColor("_EmissionColor", new Color(0.6627451f, 0.7294118f, 0.0627451f, 1f));
        light.color = new Color(0.6627451f, 0.7294118f, 0.0627451f);
        // Only LightOn uses the configurable intensity; red and green are fixed at 2.
        light.intensity = OnIntensity;
    }

    public void LightOnRed()
    {
        glass.GetComponent<Renderer>().material.SetColor("_EmissionColor", new Color(1, 0, 0, 0.254902f));
        light.color = new Color(1, 0, 0);
        light.intensity = 2f;
    }

    public void LightOnGreen()
    {
        glass.GetComponent<Renderer>().material.SetColor("_EmissionColor", new Color(0, 1, 0, 0.254902f));
        light.color = new Color(0, 1, 0);
        light.intensity = 2f;
    }

    public void LightOff()
    {
        // Light colour is left as it was; each On method sets it again.
        glass.GetComponent<Renderer>().material.SetColor("_EmissionColor", new Color(0f, 0f, 0f, 0.254902f));
        light.intensity = 0f;
    }
}

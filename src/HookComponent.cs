using Messenger;
using UnityEngine;

public class HookComponent : MonoBehaviour
{



    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The body is empty, so slider changes have no effect here.
    /// </summary>
    public void OnSliderChanged(float value)
    {
        
    }
}

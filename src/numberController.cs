/*
 * Animates one dial number as the pin passes over it and reports the number as the current
 * selection. When a pin trigger enters, the number grows to twice its starting scale and clicks;
 * when it leaves, the number shrinks back. Every trigger entry, pin or not, sends the index parsed
 * from the parent's name, as set by KnobNumbersController, to INumberMessageTarget listeners. A
 * lock Reset shrinks the number back to its starting scale.
 */
using LockMessages;
using Messenger;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class numberController : MonoBehaviour, ILockMessageTarget
{
    public float growInterval;
    public AudioClip clickSound;

    private Vector3 defaultScale;

    private bool initalized = false;
    private bool selected = false;

    void Awake()
    {
        SystemMessenger.AddListener(gameObject);
    }

    void Start()
    {
        // Captured before any resizing, so every target scale is a multiple of the starting scale.
        defaultScale = transform.localScale;
        StartCoroutine(ChangeSize(1f));
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Unlocked()
    {

    }

    public void Reset()
    {
        StartCoroutine(ChangeSize(1f));
    }


    void OnTriggerEnter(Collider C)
    {
        if (C.gameObject.tag == "pin")
        {
            StartCoroutine(ChangeSize(2f));
            GetComponent<AudioSource>().clip = clickSound;  
            GetComponent<AudioSource>().volume = 1f;
            // The first pin contact on number 0 only sets the flag and plays no sound; later
            // contacts click as usual.
            if (transform.parent.name == "0" && !initalized)
            {
                initalized = true;
            }

            else if (!selected)
            {
                // The selected flag blocks repeated clicks until the pin exits the trigger.
                GetComponent<AudioSource>().Play();
                Vibrate();
                selected = true;
            }
        }

        // Sent for any collider entering, because it sits outside the pin-tag check.
        SystemMessenger.Send<INumberMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.OnCurrentlySelectedChanged(int.Parse(transform.parent.name)));
    }

    private void Vibrate()
    {

    }

    private void OnTriggerExit(Collider C)
    {
        if (C.gameObject.tag == "pin")
        {

            selected = false;
            StartCoroutine(ChangeSize(1f));
        }
    }

    /// <summary>
    /// Lerps from the current scale toward the target over growInterval seconds, so a change of
    /// size partway through continues from wherever the scale is.
    /// </summary>
    IEnumerator ChangeSize(float scale)
    {
        Vector3 startingScale = transform.localScale;
        Vector3 targetScale = defaultScale * scale;

        float time = 0f;
        // With growInterval 0.2 at 60 fps the loop runs about 12 frames. The last step falls just
        // short of the target, and a growInterval of 0 gives NaN, which ends the loop with no
        // change.
        while (time / growInterval < 1f)
        {
            transform.localScale = Vector3.Lerp(startingScale, targetScale, time / growInterval);

            time += Time.deltaTime;
            yield return null;
        }
    }

    public void Accepted()
    {

    }
}

/*
 * Removes its game object life seconds after Start, using a coroutine timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyAfterSeconds : MonoBehaviour
{
    public float life;
    void Start()
    {
        StartCoroutine(Countdown());
    }

    void Update()
    {
    }

    IEnumerator Countdown()
    {
        // Uses scaled time, so setting timeScale to zero pauses this wait.
        yield return new WaitForSeconds(life);
        Destroy(this.gameObject);
    }
}

/*
 * Fades this object's canvas group in as the main camera gets closer, and shows or hides its
 * canvas when messenger calls arrive. Awake registers the object with SystemMessenger so that
 * SafeUIActive and PanelUIActive reach it, and each of those two acts only when the object's tag
 * matches it.
 */
using DG.Tweening;
using Messenger;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DIstanceAppearingUI : MonoBehaviour, ISafeMessageTarget
{
    float currentDistance;
    public float startDistanceThreshold;
    public float endDistanceThreshold;

    void Awake()
    {
        SystemMessenger.AddListener(gameObject);
    }

    void Start()
    {


    }

    private void Update()

    {
        currentDistance = (transform.position - Camera.main.transform.position).magnitude;

        if (currentDistance < startDistanceThreshold)
        {
            // Alpha rises linearly between the two thresholds: with start 2, end 1 and a distance
            // of 1.5, alpha is (2 - 1.5) / (2 - 1) = 0.5.
            GetComponent<CanvasGroup>().alpha = (startDistanceThreshold - currentDistance) / (startDistanceThreshold - endDistanceThreshold);
        }

        else
        {
            GetComponent<CanvasGroup>().alpha = 0f;
        }

    }

    public void SafeUIActive(bool active)
    {
        if (gameObject.tag == "SafeUI")
        {
            GetComponent<Canvas>().enabled = active;
        }
    }

    public void PanelUIActive(bool active)
    {
        if (gameObject.tag == "PanelUI")
        {
            GetComponent<Canvas>().enabled = active;
        }
    }

    public void SafeUnlocked()
    {

    }

}

/*
 * Hides a UI prompt on the first lever swipe: LeverSwipe unregisters the object from
 * SystemMessenger and deactivates it, so later lever messages no longer reach it.
 */
using Messenger;
using UnityEngine;
using UnityEngine.EventSystems;

public class LeverUIController : MonoBehaviour
{

    void Awake()
    {
        SystemMessenger.AddListener(gameObject);
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LeverSwipe(float strenght)
    {
        SystemMessenger.RemoveListener(gameObject);
        gameObject.SetActive(false);
    }

    public void LeverSwipeEnd()
    {
    }
}

/*
 * Registers with SystemMessenger for its whole lifetime and shows the indicators object once an AR
 * plane hit is broadcast; plane raycast notifications are ignored.
 */
using UnityEngine;
using ARKitMessages;
using Messenger;
using UnityEngine.EventSystems;

public class OffScreenManager : MonoBehaviour, IARMessageTarget, ISystemMessageTarget
{
    public GameObject indicators;

    private void Awake()
    {
        SystemMessenger.AddListener(gameObject);
    }

    private void Start () {
		
	}
	
	private void Update () {
		
	}

    public void OnPlaneHit(Vector3 hitPosition)
    {
        indicators.SetActive(true);
    }

    public void OnPlaneRaycasted(Vector3 position)
    {
    }

    void OnDestroy()
    {
        SystemMessenger.RemoveListener(gameObject);
    }
}

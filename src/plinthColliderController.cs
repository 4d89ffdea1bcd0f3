using UnityEngine;
using UnityEngine.EventSystems;
using Messenger;

public class plinthColliderController : MonoBehaviour
{


    public plinthColliderController()
    {
    }

    void Awake()
    {
        // Registers this GameObject as a SystemMessenger listener when it wakes.
        SystemMessenger.AddListener(gameObject);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "drone")
        {

        }
    }
}

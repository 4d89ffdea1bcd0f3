/*
 * Slides the object horizontally along its facing direction by speed units on each frame while E
 * is held or the walk flag is set. UI buttons set and clear the flag through startWalking and
 * stopWalking.
 */
using UnityEngine;
using Messenger;
using UnityEngine.UI;
using DG.Tweening;
public class MovementController : MonoBehaviour
{

    public GameObject walkButton;

    public float speed;
    public Button walkButtonComponent;
    bool isWalking;


    void Start()
    {
        isWalking = false;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.E) || isWalking)
        {
            Move();
        }
    }

    public void Move()
    {
        Debug.Log("move");
        Vector3 temp = transform.position;
        // Dropping the vertical part keeps movement level; a forward of (0, 0.6, 0.8) becomes (0,
        // 0, 1) after normalizing. The step is per frame, not scaled by deltaTime.
        Vector3 planeForward = Vector3.ProjectOnPlane(transform.forward, Vector3.up);
        planeForward.Normalize();
        Vector3 change = planeForward * speed;

        temp = temp + change;

        transform.position = temp;
        Debug.Log(temp);
    }


    public void startWalking()
    {
        isWalking = true;
    }
    public void stopWalking()
    {
        isWalking = false;
    }

}

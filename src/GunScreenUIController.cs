/*
 * Drives the on-screen text for the gun scene. While scanning, it rewrites a "SCANNING" label with
 * a growing trail of dots every half second. On the first plane hit, it hides that label, shows
 * the first instruction, and shows the second one 1.5 seconds later. A parcel hit hides both
 * instructions and shows the success label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ProjectileMessages;
using Messenger;
using ARKitMessages;
using TMPro;

public class GunScreenUIController : MonoBehaviour, IARMessageTarget, IProjectileMessageTarget, ISystemMessageTarget
{
    public TextMeshProUGUI scanningLabel;

    public GameObject instruction1Label;
    public GameObject instruction2Label;

    public GameObject successLabel;

    bool scanning;
    bool visualizing;

    int dotCounter;

    float cooldown;
    float dotCooldown = 0.5f;

    void Awake()
    {
        SystemMessenger.AddListener(this.gameObject);
    }
    // Use this for initialization
    void Start()
    {
        scanning = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (scanning)
        {
            cooldown -= Time.deltaTime;
            // cooldown starts at 0, so the label is written on the first frame. The label shows
            // dotCounter before the increment, so the text cycles through 0 to 5 dots.
            if (cooldown <= 0)
            {
                if (scanningLabel.gameObject.activeSelf)
                {
                    scanningLabel.text = "SCANNING";
                    for (int i = 0; i < dotCounter; i++)
                    {
                        scanningLabel.text = scanningLabel.text + ".";
                    }

                }

                dotCounter++;

                // After the 5-dot frame the counter wraps to 0, so the cycle repeats every six
                // ticks, or three seconds.
                if (dotCounter > 5)
                {
                    dotCounter = 0;
                }


                cooldown = dotCooldown;
            }

        }
        else if (visualizing)
        {


        }
    }

    #region IARMessageTarget implementation

    public void OnPlaneHit(Vector3 position)
    {
        StartCoroutine(ActivateLabels());
        // Stops the dot animation. The coroutine has already hidden the label before its first
        // wait.
        scanning = false;
    }


    #endregion

    #region IProjectileMessageTarget

    public void OnParcelHit()
    {
        instruction1Label.SetActive(false);
        instruction2Label.SetActive(false);
        successLabel.SetActive(true);
    }

    #endregion

    IEnumerator ActivateLabels()
    {
        scanningLabel.gameObject.SetActive(false);
        instruction1Label.SetActive(true);

        yield return new WaitForSeconds(1.5f);
        instruction2Label.SetActive(true);
    }




    public void OnPlaneRaycasted(Vector3 position)
    {
        
    }
}

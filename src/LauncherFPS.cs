using HedgehogTeam.EasyTouch;
using UnityEngine;

/// <summary>
/// The net gun. A swipe fires a net along the gun's forward axis; no new shot leaves while the last
/// net is still out (recharging) or once a parcel has been caught.
/// </summary>
public class LauncherFPS : MonoBehaviour
{
    /// <summary>The net prefab; its child carries ProjectileComponent and the Rigidbody.</summary>
    public GameObject net;
    public float speed;

    private GameObject currentNet;
    private bool recharging;
    private bool caught;

    void Start()
    {
        EasyTouch.On_SwipeEnd += OnSwipeEnd;
    }

    void Update()
    {
        // A net that missed is destroyed after its life, which frees the gun.
        if (recharging && currentNet == null)
        {
            recharging = false;
        }
    }

    void OnSwipeEnd(Gesture g)
    {
        if (recharging || caught)
        {
            return;
        }
        currentNet = Instantiate(net, transform.position, transform.rotation);
        ProjectileComponent projectile = currentNet.GetComponentInChildren<ProjectileComponent>();
        projectile.SetLauncher(gameObject);
        projectile.launched = true;
        projectile.GetComponent<Rigidbody>().velocity = transform.forward * speed;
        recharging = true;
    }

    /// <summary>A parcel is in the net: the catch is landed and the gun stops firing.</summary>
    public void Fish()
    {
        caught = true;
    }

    public void SetRecharging(bool recharging)
    {
        this.recharging = recharging;
    }

    void OnDestroy()
    {
        EasyTouch.On_SwipeEnd -= OnSwipeEnd;
    }
}

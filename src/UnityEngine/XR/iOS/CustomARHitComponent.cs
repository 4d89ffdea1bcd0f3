/*
 * Places an AR anchor on ARKit planes. When the options enable AR, it hit-tests the screen centre
 * every frame and broadcasts OnPlaneRaycasted for feedback. It also hit-tests the first touch and
 * moves m_HitTransform onto the plane it hits. A placement locks further placement, raises
 * onPlaneHit and broadcasts OnPlaneHit, and RepositionAR unlocks it again. Config is read in Awake
 * so that Start and Update can rely on it.
 */
using System;
using Messenger;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using ARKitMessages;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

namespace UnityEngine.XR.iOS
{
    /// <summary>
    /// Serializable so the event, with its GameObject and position arguments, can be wired up in
    /// the inspector.
    /// </summary>
    [System.Serializable]
    public class HitEvent : UnityEvent<GameObject, Vector3>
    {
    }

    public class CustomARHitComponent : MonoBehaviour, ISceneManagerMessageTarget
    {
        public Transform m_HitTransform;
        public GameObject focusSquare;
        /// <summary>
        /// Screen rectangles in which TouchIsValid ignores touches.
        /// </summary>
        public RectTransform[] deadZones;
        /// <summary>
        /// True after a placement; while set, touches do not move m_HitTransform.
        /// </summary>
        public bool locked;
        public bool initialized;
        public LayerMask collisionLayerMask;
        public HitEvent onPlaneHit;
        private Quaternion initialRotation;
        private SafeGameOptions config;

        void Awake()
        {
            ReadConfig();
            SystemMessenger.AddListener(gameObject);
        }

        void Start()
        {
            if(config.isAR)
            {
                // In AR mode this object starts at (1000,1000,1000), far from the origin.
                transform.position = new Vector3(1000,1000,1000);
            }
        }

        bool HitTestWithResultType (ARPoint point, ARHitTestResultType resultTypes)
        {
            List<ARHitTestResult> hitResults = UnityARSessionNativeInterface.GetARSessionNativeInterface ().HitTest (point, resultTypes);
            // Returns true on the first result, that is, whenever the native hit test yields at
            // least one.
            if (hitResults.Count > 0) {
                foreach (var hitResult in hitResults) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs its own native hit test and returns the world position of the first result, or the
        /// zero vector when there is none.
        /// </summary>
        private Vector3 HitReturnPoint (ARPoint point, ARHitTestResultType resultTypes)
        {

            List<ARHitTestResult> hitResults = UnityARSessionNativeInterface.GetARSessionNativeInterface ().HitTest (point, resultTypes);
            if (hitResults.Count > 0) {
                foreach (var hitResult in hitResults) {
                    return UnityARMatrixOps.GetPosition (hitResult.worldTransform);
                }
            }
            return new Vector3 ();
        }

        // Update is called once per frame
        void Update ()
        {
            if(config.isAR)
            {
                // Only x and y of the screen centre matter; they are converted to 0-to-1 viewport
                // coordinates before being passed as an ARPoint.
                Vector3 centerOfScreen = new Vector3(Screen.width/2, Screen.height/2, 1000);
                Vector3 viewportPoint = Camera.main.ScreenToViewportPoint(centerOfScreen);
                ARPoint point = new ARPoint {
                    x = viewportPoint.x,
                    y = viewportPoint.y
                };

                // prioritize reults types
                ARHitTestResultType[] resultTypes = {
                    ARHitTestResultType.ARHitTestResultTypeExistingPlaneUsingExtent, 
                    ARHitTestResultType.ARHitTestResultTypeExistingPlane,
                    ARHitTestResultType.ARHitTestResultTypeHorizontalPlane, 
                };

                // There is no break, so each result type that hits sends its own OnPlaneRaycasted
                // (up to three per frame), and the point is computed by another hit test inside
                // the callback.
                foreach (ARHitTestResultType resultType in resultTypes)
                {
                    if (HitTestWithResultType (point, resultType))
                    {
                        SystemMessenger.Send<IARMessageTarget>(
                            new BaseEventData(EventSystem.current),
                            (x, y) => {x.OnPlaneRaycasted(HitReturnPoint(point, resultType));});
                        
                    }
                }
                // Touch placement needs a touch, a target transform, no lock, and a first touch
                // that is not over a UI element; only touch 0 is read.
                if (Input.touchCount > 0 && m_HitTransform != null && !locked && !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    var touch = Input.GetTouch(0);
                    if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved)
                    {
                        if (TouchIsValid(touch.position))
                        {

                            var viewportPosition = Camera.main.ScreenToViewportPoint(touch.position);
                            ARPoint touchPoint = new ARPoint {
                                x = viewportPosition.x,
                                y = viewportPosition.y
                            };

                            ARHitTestResultType[] xresultTypes = {
                                ARHitTestResultType.ARHitTestResultTypeExistingPlaneUsingExtent, 
                                ARHitTestResultType.ARHitTestResultTypeExistingPlane,
                                ARHitTestResultType.ARHitTestResultTypeHorizontalPlane, 
                            };

                            // Types are tried in priority order, and the loop stops at the first
                            // one that hits.
                            foreach (ARHitTestResultType resultType in xresultTypes)
                            {
                                if (HitTestWithResultType (touchPoint, resultType)) {
                                    m_HitTransform.position = HitReturnPoint (touchPoint, resultType);
                                    Debug.Log("position");
                                    // The camera offset is flattened onto the horizontal plane, so
                                    // the anchor only turns about the vertical axis to face the
                                    // camera and stays upright.
                                    m_HitTransform.rotation = Quaternion.LookRotation (Vector3.ProjectOnPlane(Camera.main.transform.position - m_HitTransform.position, Vector3.up));
                                    Debug.Log("rotation");
                                    initialRotation = m_HitTransform.rotation;
                                    // The reported position comes from a fresh hit test, separate
                                    // from the one that set m_HitTransform.position.
                                    TriggerPlaneFound(HitReturnPoint (touchPoint, resultType));
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        void TriggerPlaneFound(Vector3 position)
        {
            // Locking first makes later frames skip touch placement until RepositionAR clears it;
            // the inspector event fires before the broadcast.
            locked = true;
            onPlaneHit.Invoke(m_HitTransform.gameObject, position);
            SystemMessenger.Send<IARMessageTarget>(
                new BaseEventData(EventSystem.current),
                (x, y) => {x.OnPlaneHit(position);});
        }

        private void ReadConfig()
        {
            var jsonString = PlayerPrefs.GetString("config");
            config = SafeGameOptions.CreateFromJSON(jsonString);
        }

        /// <summary>
        /// Rejects a touch inside any dead-zone rectangle; with no dead zones, every touch counts
        /// as valid.
        /// </summary>
        private bool TouchIsValid(Vector2 touchPoint)
        {
            // Click on UI Elements
            foreach(RectTransform rt in deadZones)
            {
                // Check if we are hitting a UI element                    
                if (RectTransformUtility.RectangleContainsScreenPoint(rt, touchPoint))
                {
                    return false;
                }
            }
            return true;
        }

        public void SwitchToGyro()
        {
        }

        public void RepositionAR()
        {
            // Unlocks placement and shows the focus square, so the next valid touch on a plane
            // places the anchor again.
            locked = false;
            focusSquare.SetActive(true);
        }
    }
}

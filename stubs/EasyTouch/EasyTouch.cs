// Stand-in for the EasyTouch package (HedgehogTeam.EasyTouch): written from what src/ calls; not the package's code.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public Vector2 position;
        public Vector2 startPosition;
        public Vector2 deltaPosition;
        public Vector2 swipeVector;
        public float twistAngle;
        public int touchCount;
        public GameObject pickedObject;

        public bool IsOverUIElement() { return GetCurrentFirstPickedUIElement() != null; }
        public GameObject GetCurrentFirstPickedUIElement() { return EventSystem.UIAt(position); }
        public GameObject GetCurrentPickedObject() { return EasyTouch.Pick(position); }
    }

    public static class EasyTouch
    {
        public static event Action<Gesture> On_TouchStart, On_SimpleTap, On_TouchUp;
        public static event Action<Gesture> On_SwipeStart, On_Swipe, On_SwipeEnd;
        public static event Action<Gesture> On_DragStart, On_DragEnd;
        public static event Action<Gesture> On_Twist, On_TwistEnd;

        // Picking always goes through Camera.main.
        public static void AddCamera(Camera cam, bool guiCam = false) { }

        // The object whose collider lies under the screen point.
        internal static GameObject Pick(Vector2 point)
        {
            Camera cam = Camera.main;
            RaycastHit hit;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(point), out hit)) return hit.collider.gameObject;
            return null;
        }

        static Gesture Make(Vector2 start, Vector2 position, Vector2 delta, int touchCount)
        {
            return new Gesture
            {
                startPosition = start, position = position, deltaPosition = delta,
                swipeVector = position - start, touchCount = touchCount, pickedObject = Pick(start),
            };
        }

        // Host entry points: one finger's taps, swipes and two fingers' twists.
        public static void HostTouchStart(Vector2 pos) { On_TouchStart?.Invoke(Make(pos, pos, Vector2.zero, 1)); }
        public static void HostSimpleTap(Vector2 pos) { On_SimpleTap?.Invoke(Make(pos, pos, Vector2.zero, 1)); }
        public static void HostTouchUp(Vector2 pos) { On_TouchUp?.Invoke(Make(pos, pos, Vector2.zero, 1)); }

        public static void HostSwipeStart(Vector2 start, int touchCount = 1)
        {
            Gesture g = Make(start, start, Vector2.zero, touchCount);
            On_SwipeStart?.Invoke(g);
            // Here a swipe that starts on an object raises both swipe and drag events, with no
            // On_Drag between them. EasyTouch raises drag events instead of swipe events when the
            // touch starts on a pickable object.
            if (g.pickedObject != null) On_DragStart?.Invoke(g);   // a swipe that starts on an object is also a drag
        }

        public static void HostSwipe(Vector2 start, Vector2 position, Vector2 delta, int touchCount = 1)
        {
            On_Swipe?.Invoke(Make(start, position, delta, touchCount));
        }

        public static void HostSwipeEnd(Vector2 start, Vector2 position, int touchCount = 1)
        {
            Gesture g = Make(start, position, Vector2.zero, touchCount);
            On_SwipeEnd?.Invoke(g);
            if (g.pickedObject != null) On_DragEnd?.Invoke(g);
        }

        public static void HostTwist(Vector2 position, float angle)
        {
            Gesture g = Make(position, position, Vector2.zero, 2);
            g.twistAngle = angle;
            On_Twist?.Invoke(g);
        }

        public static void HostTwistEnd(Vector2 position) { On_TwistEnd?.Invoke(Make(position, position, Vector2.zero, 2)); }

        public static void HostReset()
        {
            On_TouchStart = On_SimpleTap = On_TouchUp = null;
            On_SwipeStart = On_Swipe = On_SwipeEnd = null;
            On_DragStart = On_DragEnd = null;
            On_Twist = On_TwistEnd = null;
        }
    }
}

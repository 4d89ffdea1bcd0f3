// Stand-in for the EasyTouch package (HedgehogTeam.EasyTouch): written from what src/ calls; not the package's code.
using UnityEngine;
using UnityEngine.Events;

namespace HedgehogTeam.EasyTouch
{
    // Raises onSwipeAction at the end of a swipe that started on this object, while enabled.
    public class QuickSwipe : MonoBehaviour
    {
        [System.Serializable]
        public class OnSwipeAction : UnityEvent<Gesture> { }

        public OnSwipeAction onSwipeAction = new OnSwipeAction();

        void Awake() { EasyTouch.On_SwipeEnd += SwipeEnd; }
        void OnDestroy() { EasyTouch.On_SwipeEnd -= SwipeEnd; }

        void SwipeEnd(Gesture g)
        {
            if (enabled && gameObject.activeInHierarchy && g.pickedObject == gameObject) onSwipeAction.Invoke(g);
        }
    }
}

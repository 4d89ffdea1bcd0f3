// Stand-in for the EasyTouch package (HedgehogTeam.EasyTouch): written from what src/ calls; not the package's code.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    // While enabled, keeps its object under the finger during a swipe that started on it.
    public class QuickDrag : MonoBehaviour
    {
        bool dragging;
        float depth;       // the object's distance in front of the camera, kept while dragging
        Vector3 offset;    // from the finger's point at that depth to the object

        void Awake()
        {
            EasyTouch.On_SwipeStart += SwipeStart;
            EasyTouch.On_Swipe += Swipe;
            EasyTouch.On_SwipeEnd += SwipeEnd;
        }

        void OnDestroy()
        {
            EasyTouch.On_SwipeStart -= SwipeStart;
            EasyTouch.On_Swipe -= Swipe;
            EasyTouch.On_SwipeEnd -= SwipeEnd;
        }

        bool Acting { get { return enabled && gameObject.activeInHierarchy; } }

        void SwipeStart(Gesture g)
        {
            dragging = Acting && g.pickedObject == gameObject;
            if (!dragging) return;
            Transform cam = Camera.main.transform;
            depth = Vector3.Dot(transform.position - cam.position, cam.forward);
            offset = transform.position - FingerPoint(g.position);
        }

        Vector3 FingerPoint(Vector2 screen)
        {
            Ray ray = Camera.main.ScreenPointToRay(screen);
            return ray.origin + ray.direction * (depth / Vector3.Dot(ray.direction, Camera.main.transform.forward));
        }

        void Swipe(Gesture g)
        {
            if (!dragging || !Acting) return;
            transform.position = FingerPoint(g.position) + offset;
        }

        void SwipeEnd(Gesture g)
        {
            Swipe(g);
            dragging = false;
        }
    }
}

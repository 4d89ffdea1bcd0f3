// Stand-in for Unity's analytics (UnityEngine.Analytics): written from what src/ calls; not Unity's code.
namespace UnityEngine.Analytics
{
    public class AnalyticsTracker : MonoBehaviour
    {
        public string eventName;

        public void TriggerEvent() { Debug.Log("Analytics event: " + eventName); }
    }
}

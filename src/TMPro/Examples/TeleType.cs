using UnityEngine;
using UnityEngine.Events;

namespace TMPro.Examples
{
    public class TeleType : MonoBehaviour
    {
        private TMP_Text m_textMeshPro;
        public bool fadeOut = false;
        public float timeVisible;
        public float appearDelay;

        public UnityEvent finishedShowing;
        public UnityEvent fadedOut;

        // Unity runs the Start coroutine itself on the first activation; OnEnable restarts it only
        // on later ones.
        private bool started;

        void Awake()
        {
            m_textMeshPro = GetComponent<TMP_Text>();
            m_textMeshPro.enableWordWrapping = true;        // Enable word wrapping
        }

        System.Collections.IEnumerator Start()
        {
            started = true;
            m_textMeshPro.ForceMeshUpdate();  // Generate the mesh and populate the text info.

            int totalVisibleCharacters = m_textMeshPro.textInfo.characterCount; // Get # of characters in text object
            int counter = 0;
            int visibleCount = 0;

            // counter is 0 here, so all text stays hidden during appearDelay. The +1 lets
            // visibleCount reach the full count: with 10 characters, counter 10 gives 10 % 11 =
            // 10.
            visibleCount = counter % (totalVisibleCharacters + 1);

            m_textMeshPro.maxVisibleCharacters = visibleCount; // How many characters should TextMeshPro display?

            yield return new WaitForSecondsRealtime(appearDelay);

            while (true)
            {
                visibleCount = counter % (totalVisibleCharacters + 1);

                m_textMeshPro.maxVisibleCharacters = visibleCount; // How many characters should TextMeshPro display?

                // Stop once the last character has been revealed.
                if (visibleCount >= totalVisibleCharacters)
                {
                    break;
                }
                counter += 1;

                // Realtime, so the reveal runs at 0.04 s per character even when paused; 50
                // characters take about 2 s.
                yield return new WaitForSecondsRealtime(0.04f);
            }
            finishedShowing.Invoke();

            if (fadeOut)
            {
                // Scaled time, unlike the realtime waits, so a timeScale of 0 holds the text here.
                yield return new WaitForSeconds(timeVisible);

                while (true)
                {
                    visibleCount = counter % (totalVisibleCharacters + 1);
                    m_textMeshPro.maxVisibleCharacters = visibleCount; // How many characters should TextMeshPro display?

                    // Stop once all characters have been hidden.
                    if (visibleCount <= 0)
                    {
                        break;
                    }
                    counter -= 1;

                    yield return new WaitForSecondsRealtime(0.02f);
                }
            }
            // Fires even when fadeOut is false, right after finishedShowing.
            fadedOut.Invoke();
        }

        private void OnEnable()
        {
            if (started) StartCoroutine(Start());
        }
    }
}

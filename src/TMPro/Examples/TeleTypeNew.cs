/*
 * Types a TextMeshPro text in and can fade it out. In FixedUpdate, after appearDelay, one more
 * character shows every 0.04 s until the whole text is visible, and finishedShowing fires. After
 * timeVisible, when fadeOut is set, characters hide one every 0.02 s until none remain, and
 * fadedOut fires. Initialize recounts the characters and resets every flag. It runs on enable, on
 * Start and again when the reveal begins.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TMPro.Examples
{
    public class TeleTypeNew : MonoBehaviour 
    {

        /// <summary>
        /// Seconds since the last Initialize, or since the reveal finished. It is compared first
        /// with appearDelay and then with timeVisible.
        /// </summary>
        float delay = 0;
        float charCooldown;

        bool showing = false;
        bool showed = false;

        bool fading = false;
        bool faded = false;

        TMP_Text m_textMeshPro;

        int totalVisibleCharacters;
        /// <summary>
        /// Character index shared by both phases. It counts up while revealing and down while
        /// fading.
        /// </summary>
        int counter;
        int visibleCount;

        public bool fadeOut;
        public float timeVisible;
        public float appearDelay;

        public UnityEvent finishedShowing;
        public UnityEvent fadedOut;

        void Awake()
        {
            // Get a reference to the text object
            m_textMeshPro = GetComponent<TMP_Text>();
            m_textMeshPro.enableWordWrapping = true;
        }


        // Use this for initialization
        void Start()
        {  
            Initialize();
        }

        void FixedUpdate()
        {

            delay += Time.deltaTime;
            // Initialize runs again here, so text changed after enable is recounted before the
            // reveal.
            if(delay >= appearDelay && !showed && !showing)
            {

                Initialize();
                showing = true;
            }


            if(showing)
            {
                charCooldown += Time.fixedDeltaTime;

                if(charCooldown >= 0.04f)
                {
                    charCooldown = 0;
                    // The modulo keeps visibleCount between 0 and the total. For example, with 10
                    // characters, ticks show 0, 1, ... 10, so the full text is reached on the
                    // eleventh tick.
                    visibleCount = (counter % (totalVisibleCharacters + 1));

                    m_textMeshPro.maxVisibleCharacters = visibleCount; // How many characters should TextMeshPro display?


                    if (visibleCount >= totalVisibleCharacters)
                    {
                        // delay restarts here, so timeVisible counts from the end of the reveal.
                        delay = 0;
                        showing = false;
                        showed = true;
                        m_textMeshPro.maxVisibleCharacters = totalVisibleCharacters;
                        m_textMeshPro.ForceMeshUpdate();
                        finishedShowing.Invoke();
                    }

                    counter++;

                }
            }

            // Armed once: the fade counts down from the full text.
            if(showed && !fading && !faded && delay >= timeVisible)
            {
                m_textMeshPro.maxVisibleCharacters = totalVisibleCharacters;
                counter = totalVisibleCharacters;
                fading = true;
                charCooldown = 0;
            }

            // Without fadeOut, fading is still set but this block never runs. The full text stays
            // and fadedOut never fires.
            if(fadeOut && fading)
            {
                charCooldown += Time.fixedDeltaTime;
                if(charCooldown >= 0.02f)
                {
                    charCooldown = 0;
                    // counter starts at the total and counts down. With 10 characters it goes 10,
                    // 9, ... 0, so eleven ticks pass before fadedOut fires once.
                    visibleCount = (counter % (totalVisibleCharacters + 1));

                    m_textMeshPro.maxVisibleCharacters = visibleCount; // How many characters should TextMeshPro display?


                    if (visibleCount <= 0)
                    {
                        fading = false;
                        faded = true;
                        fadedOut.Invoke();
                    }

                    counter--;
                }
            }
        }

        private void Initialize()
        {
            m_textMeshPro.ForceMeshUpdate();
            totalVisibleCharacters = m_textMeshPro.textInfo.characterCount; // Get # of Visible Character in text object
            counter = 0;
            visibleCount = 0;
            // With counter 0 this is always 0, hiding every character. For empty text the total is
            // 0, so the first reveal tick finishes at once.
            visibleCount = (counter % (totalVisibleCharacters + 1));
            m_textMeshPro.maxVisibleCharacters = visibleCount; // How many characters should TextMeshPro display?

            delay = charCooldown = 0;

            showing = showed = fading = faded = false;
        }
        /// <summary>
        /// Re-enabling the object restarts the whole cycle from hidden text.
        /// </summary>
        void OnEnable()
        {
           Initialize();
        }
        void OnDisable()
        {
            
        }
    }

}

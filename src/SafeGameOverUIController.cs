/*
 * Shows the safe game's game-over screen. When the timer expires or lives drop to zero or below,
 * it sets the Animator's "gameover" flag and writes a reason. Both triggers are ignored once the
 * safe is unlocked.
 */
using Messenger;
using TMPro;
using UnityEngine;

public class SafeGameOverUIController : MonoBehaviour, ITimerManagerMessageTarget, ILivesManagerMessageTarget, ISafeMessageTarget, ISystemMessageTarget
{

    public TextMeshProUGUI text;
    /// <summary>
    /// Starts true and is cleared only by SafeUnlocked, so winning blocks a later game-over.
    /// </summary>
    bool active = true;
    void Awake()
    {
        SystemMessenger.AddListener(this.gameObject);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    #region ITimerManagerMessageTarget
    public void TimerStarted(float seconds)
    {
   
    }
    public void TimerChanged(float seconds)
    {
 
    }
    public void TimerExpired()
    {
        if (active)
        {
            this.GetComponent<Animator>().SetBool("gameover", true);
            text.text = "Time is up!";
        }
    }
    public void TimerPaused()
    {

    }
    #endregion
    #region ILivesManagerMessageTarget
    public void LivesSystemActive(bool A, int lives)
    {

    }
    public void LivesChanged(int lives)
    {
        // Zero or any negative count triggers game over.
        if (lives <= 0 && active)
        {
            this.GetComponent<Animator>().SetBool("gameover", true);
            text.text = "Clumsy! Time to retreat";
        }
    }
    #endregion
    #region ISafeMessageTarget
    /// <summary>
    /// The parameter shadows the field of the same name, so it does not affect the game-over gate.
    /// </summary>
    public void SafeUIActive(bool active)
    {

    }
    public void PanelUIActive(bool active)
    {

    }
    public void SafeUnlocked()
    {
        active = false;
    }
    #endregion

}

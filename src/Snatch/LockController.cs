/*
 * Holds the safe's combination, loaded from the stored config or generated at random, and checks
 * dial selections against it. Each selection the knob relays arrives in
 * OnCurrentlySelectedChanged, which infers the turn direction from the previous and new numbers
 * and, unless the knob is resetting, checks the current step. A step matched in both direction and
 * number is accepted, and the indicator then shows the next step's direction. Matching the last
 * step sends the unlock message and fires the UnityEvent, while a turn in the wrong direction
 * restarts from step one. Results go to ILockMessageTarget listeners over SystemMessenger.
 */
using HedgehogTeam.EasyTouch;
using LockMessages;
using Messenger;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Snatch
{
    public enum Direction
    {
        left,
        right
    }
    [System.Serializable]
    public struct Combo
    {
        public Direction dir;
        public int num;
    }

    public class LockController : MonoBehaviour, IKnobMessageTarget
    {
        SafeGameOptions config;

        /// <summary>
        /// Direction inferred from the latest change of selection, which CheckCombo compares with
        /// the current step.
        /// </summary>
        Direction currentDirection = Direction.left;
        /// <summary>
        /// -1 means no number has been reported yet; the first report only records the position.
        /// </summary>
        int currentlySelected = -1;
        /// <summary>
        /// Index of the step waiting to be matched.
        /// </summary>
        int currentComboIndex = 0;

        [SerializeField]
        public Combo[] combination;

        public AudioClip acceptedClip;
        public AudioClip unlockedClip;

        public GameObject rotateLeftIndicator;
        public GameObject rotateLeftInnerIndicator;
        public GameObject rotateRightIndicator;
        public GameObject rotateRightInnerIndicator;

        public UnityEngine.Events.UnityEvent unlocked;
        
        void Awake()
        {
            SystemMessenger.AddListener(gameObject);
        }

        void Start()
        {
            currentComboIndex = 0;
            ReadConfig();
            // A configured combination is used as it is, at whatever length; a random one always
            // has three steps.
            if (!config.isDialRandom)
            {
                combination = config.dialCombination;
            }

            else
            {
                GenerateRandomCombination();
            }

            // Shows the direction of the first step.
            SetDirectionIndicator(combination[currentComboIndex].dir);
        }

        // Update is called once per frame
        void Update()
        {

        }

        private void GenerateRandomCombination()
        {
            // The random combination alternates direction and starts left or right with equal
            // odds.
            combination = new Combo[3];
            combination[0] = new Combo();
            float rand = Random.value;

            if (rand>0.5f)
            { 
                combination[0].dir = Direction.left;
                // With integer bounds Random.Range excludes the maximum, so with 20 dial numbers
                // each number is 0 to 18. Ceil and Round leave those integers unchanged.
                combination[0].num = (int)Mathf.Ceil(Random.Range(0, config.dialNumbers - 1));
                combination[1].dir = Direction.right;
                combination[1].num = (int)Mathf.Round(Random.Range(0, config.dialNumbers - 1));
                combination[2].dir = Direction.left;
                combination[2].num = (int)Mathf.Round(Random.Range(0, config.dialNumbers - 1));
            }
            else
            {
                combination[0].dir = Direction.right;
                combination[0].num = (int)Mathf.Ceil(Random.Range(0, config.dialNumbers - 1));
                combination[1].dir = Direction.left;
                combination[1].num = (int)Mathf.Round(Random.Range(0, config.dialNumbers - 1));
                combination[2].dir = Direction.right;
                combination[2].num = (int)Mathf.Round(Random.Range(0, config.dialNumbers - 1));
            }
        }

        public void OnCurrentlySelectedChanged(int selected, bool resetting)
        {
            // A repeated report of the same number is ignored and does not check the step again.
            if (currentlySelected != selected)
            {
                // Direction is computed before currentlySelected is overwritten so that the
                // previous number is still available. On the first report, previous is -1 and the
                // result is not checked.
                currentDirection = GetDirection(currentlySelected, selected);

                if (currentlySelected == -1)
                {
                    currentlySelected = selected;
                }

                else
                {
                    currentlySelected = selected;
                    // While the knob resets, the position is still tracked, so turning back does
                    // not trigger further resets.
                    if (!resetting)
                    { 
                        CheckCombo();
                    }
                }
            }
        }

        private void CheckCombo()
        {
            if ((combination[currentComboIndex].dir == currentDirection) && (combination[currentComboIndex].num == currentlySelected))
            {
                if (currentComboIndex == combination.Length - 1)
                {
                    TriggerUnlocked();
                }

                else
                {
                    TriggerAccepted();
                    // Incremented after TriggerAccepted, which reads index + 1 to show the next
                    // step's direction.
                    currentComboIndex++;
                }
            }
            else if (combination[currentComboIndex].dir != currentDirection)
            {
                // A wrong direction restarts from step one. A wrong number in the right direction
                // is only a number passed on the way and is ignored.
                Reset();
            }
        }

        private void Reset()
        {
            currentComboIndex = 0;
            SetDirectionIndicator(combination[currentComboIndex].dir);
            // Lock listeners react to this: KnobController starts its red-light phase and each
            // numberController shrinks back.
            SystemMessenger.Send<ILockMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.Reset());

        }

        /// <summary>
        /// Only the inner indicators are toggled here; the outer ones are left unchanged.
        /// </summary>
        private void SetDirectionIndicator(Direction D)
        {
            switch (D)
            {
                case Direction.left:
                    rotateLeftInnerIndicator.SetActive(true);
                    rotateRightInnerIndicator.SetActive(false);
                    break;
                case Direction.right:
                    rotateLeftInnerIndicator.SetActive(false);
                    rotateRightInnerIndicator.SetActive(true);
                    break;
                default:
                    break;
            }
        }

        private void TriggerAccepted()
        {
            SystemMessenger.Send<ILockMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.Accepted());
            Handheld.Vibrate();
            // Reached only when a later step exists, because the last step goes to TriggerUnlocked
            // instead.
            SetDirectionIndicator(combination[currentComboIndex + 1].dir);
            GetComponent<AudioSource>().clip = acceptedClip;
            GetComponent<AudioSource>().Play();
        }

        private void TriggerUnlocked()
        {
            Handheld.Vibrate();
            Handheld.Vibrate();
            GetComponent<AudioSource>().clip = unlockedClip;
            GetComponent<AudioSource>().Play();
            SystemMessenger.Send<ILockMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.Unlocked());
            // Also notifies the listeners assigned to the UnityEvent.
            unlocked.Invoke();
        }

        /// <summary>
        /// A rising number means left and a falling one means right, with wrap-around at the ends.
        /// With 10 numbers, 0→9 is right, 9→0 is left, 0→1 is left and 9→8 is right.
        /// </summary>
        private Direction GetDirection(int previous, int current)
        {
            if (previous == 0)
            {
                if (current == 1)
                {
                    return Direction.left;
                }
                else if (current == config.dialNumbers - 1)
                {
                    return Direction.right;
                }
                else
                {
                    // A jump from 0 to any number other than 1 or the last counts as left.
                    return Direction.left;
                }
            }

            else if (previous == config.dialNumbers - 1)
            {
                if (current == 0)
                {
                    return Direction.left;
                }
                else if (current == config.dialNumbers - 2)
                {
                    return Direction.right;
                }
                else
                {
                    // A jump from the last number to anything other than 0 or the second-to-last
                    // counts as left.
                    return Direction.left;
                }
            }

            else
            {
                // Away from the ends the numbers are compared directly, with no wrap-around.
                if (current > previous)
                {
                    return Direction.left;
                }
                else
                {
                    return Direction.right;
                }
            }
        }

        private void ReadConfig()
        {
            string json = PlayerPrefs.GetString("config");
            config = SafeGameOptions.CreateFromJSON(json);
        }

        /// <summary>
        /// Knob rotation and reset messages do not affect the lock; only selection changes do.
        /// </summary>
        void IKnobMessageTarget.Rotating()
        {
            
        }

        void IKnobMessageTarget.Reset()
        {
            
        }
    }
}

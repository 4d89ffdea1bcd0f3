/*
 * Moves the camera between marker objects in response to messages. It registers with
 * SystemMessenger in Awake and tweens to the first marker at start. It follows a spline through
 * markers 1 and 2 when the lock opens and through markers 3 to 7 when the alarm is defused,
 * recording the reached marker in currentStep.
 */
using ARKitMessages;
using DG.Tweening;
using LockMessages;
using Messenger;
using UnityEngine;
using UnityEngine.EventSystems;

public class AndroidSafeCameraMover : MonoBehaviour, IARMessageTarget, ILockMessageTarget, IAlarmMessageTarget{

    public GameObject[] positions;
    private int currentStep = 0;
    private Sequence[] sequences;

    void Awake()
    {
        SystemMessenger.AddListener(gameObject);
    }

    private void Start(){

        var sequence = DOTween.Sequence();
        // The opening move takes three seconds and leaves currentStep at 1; the sequence is not
        // stored.
        sequence.Append(transform.DOMove(positions[currentStep].transform.position, 3));
        sequence.Join(transform.DORotateQuaternion(positions[currentStep].transform.rotation, 3));
        currentStep++;
    }
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Tweens to the marker at currentStep and then advances it, so successive calls walk the array
    /// in order.
    /// </summary>
    Sequence Move(float time){
        var sequence = DOTween.Sequence();
        sequence.Append(transform.DOMove(positions[currentStep].transform.position, time));
        sequence.Join(transform.DORotateQuaternion(positions[currentStep].transform.rotation, time));
        currentStep++;
        return sequence;
    }

    public void OnPlaneHit(Vector3 position)
    {
    }

    public void OnPlaneRaycasted(Vector3 position)
    {
    }

    public void Unlocked()
    {
        var sequence = DOTween.Sequence();
        Vector3[] path = new Vector3[2];
        for (int i=0;i<2;i++){
            // Catmull-Rom smoothing bends the route through positions[1] and positions[2] while
            // the rotation turns to match positions[2] over the same three seconds.
            path[i] = positions[i+1].transform.position;
        }
        sequence.Append(transform.DOPath(path, 3, PathType.CatmullRom, PathMode.Full3D, 10));
        sequence.Join(transform.DORotateQuaternion(positions[2].transform.rotation, 3));
        currentStep = 2;
    }

    public void Reset()
    {
    }

    public void AlarmDefused()
    {
        var sequence = DOTween.Sequence();
        Vector3[] path = new Vector3[5];
        for (int i=0;i<5;i++){
            // Maps i from 0 to 4 onto positions[3] to positions[7], so the array needs at least
            // eight markers.
            path[i] = positions[i+3].transform.position;
        }
        sequence.Append(transform.DOPath(path, 3, PathType.CatmullRom, PathMode.Full3D, 10));
        sequence.Join(transform.DORotateQuaternion(positions[7].transform.rotation, 3));
        currentStep = 7;
    }

    public void WrongWire()
    {
    }

    public void PaneRemoved()
    {
    }

    public void Accepted()
    {
    }
}

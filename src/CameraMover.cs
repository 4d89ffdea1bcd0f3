using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class CameraMover : MonoBehaviour
{

    public GameObject[] positions;
    DG.Tweening.Sequence[] sequences;
 

    int currentStep;
  // Use this for initialization
    void Awake()
    {
        Messenger.SystemMessenger.AddListener(this.gameObject);
    }
	void Start ()
    {

        // Needs at least two entries. The camera snaps to positions[0], then tweens to
        // positions[1].
        transform.position = positions[currentStep].transform.position;
        currentStep++;
        
       
        //camera starts in first position 

        var sequence = DOTween.Sequence();
        sequence.Append(transform.DOMove(positions[currentStep].transform.position, 3f));
        // Join makes the 3-second rotation run alongside the move rather than after it.
        sequence.Join(transform.DORotateQuaternion(positions[currentStep].transform.rotation, 3f));
    }


    // Update is called once per frame
    void Update ()
    {
		
	}
}

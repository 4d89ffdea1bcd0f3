using UnityEngine;
using UnityEngine.SceneManagement;

public class introSceneController : MonoBehaviour {

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Scene names must match scenes in the build settings. LoadScene replaces the current scene.
    /// </summary>
    public void OnToonSafeScenePressed()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("UnityARKitSceneSafeReworked");
    }
    
    public void OnHookScenePressed()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Drones");
    }
}

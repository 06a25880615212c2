using UnityEngine;

using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Loads the scene named "level" on the first frame, replacing the current scene.
        SceneManager.LoadScene("level");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

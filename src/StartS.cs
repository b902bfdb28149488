using UnityEngine;
using UnityEngine.SceneManagement;

public class StartS : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}

    public void StartPressed()
    {
        SceneManager.LoadScene("SceneOverView");
    }

    public void ContinuePressed()
    {
        // "continue" is the level after the last win; with no win yet it is 0.
        PlayerPrefs.SetInt("levelNumber", PlayerPrefs.GetInt("continue"));
        SceneManager.LoadScene("LevelScene");
    }

    // Update is called once per frame
    void Update () {
	
	}
}

using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Splash screen: loads "Start" after x seconds.
/// </summary>
public class MWStart : MonoBehaviour {

    private float t = 0;
    public float x;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        t += Time.deltaTime;
        if (t > x)
        {
           
           SceneManager.LoadScene("Start");
        }
       
	}
}

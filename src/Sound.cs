/*
 * On scene start, plays startClip at volume 0.7 when sounds are on, and pauses the audios source
 * when music is off.
 */
using UnityEngine;

public class Sound : MonoBehaviour {

    public AudioClip startClip;
    public AudioSource audio;
    public AudioSource audios;

	void Start () {
    
        if (PlayerPrefs.GetInt("sounds") == 1)
        {
            audio.PlayOneShot(startClip,0.7f);
        }
        if (PlayerPrefs.GetInt("music") == 0)
        {
            audios.Pause();
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Drives the start screen's settings panel. Sound and music flags live in PlayerPrefs as 1 for on
 * and 0 for off. Each button flips its flag and swaps the matching icon between loud and loudless,
 * and the music flag also plays or pauses audio. col is disabled while the panel is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{

	public Canvas SettingsCanvas;
	public Canvas StartCanvas;
	static private bool schontrue;
	public Collider col;
	public Image Music;
	public Image Sound;
	public Sprite loud;
	public Sprite loudless;
	public AudioSource audio;
	// Use this for initialization
	void Start()
	{
		// ersterStart reads 0 until it is set, so the first launch turns sounds and music on.
		if (PlayerPrefs.GetInt("ersterStart") == 0)
		{
			PlayerPrefs.SetInt("sounds", 1);
			PlayerPrefs.SetInt("music", 1);
			PlayerPrefs.SetInt("ersterStart",1);
		}
		SettingsCanvas.enabled = false;
		StartCanvas.enabled = true;
		if (PlayerPrefs.GetInt("sounds") == 0)
		{
			Sound.GetComponent<Image>().sprite = loudless;
		}
		else
		{
			Sound.GetComponent<Image>().sprite = loud;
		}
		if (PlayerPrefs.GetInt("music") == 0)
		{
			audio.Pause();
			Music.GetComponent<Image>().sprite = loudless;
		}
		else
		{
			audio.Play();
			Music.GetComponent<Image>().sprite = loud;
		}
	}

	public void SettingPressed()
	{
		if (PlayerPrefs.GetInt("sounds") == 0)
		{
			Sound.GetComponent<Image>().sprite = loudless;
		}
		else
		{
			Sound.GetComponent<Image>().sprite = loud;
		}
		// Opening the panel pauses the music if it is off, but never starts it.
		if (PlayerPrefs.GetInt("music") == 0)
		{
			audio.Pause();
			Music.GetComponent<Image>().sprite = loudless;
		}
		else
		{
			Music.GetComponent<Image>().sprite = loud;
		}
		col.enabled = false;
		SettingsCanvas.enabled = true;
		StartCanvas.enabled = false;
	}

	public void SthElsePressed()
	{
		col.enabled = true;
		SettingsCanvas.enabled = false;
		StartCanvas.enabled = true;
	}
	public void SoundsPressed()
	{
		if (PlayerPrefs.GetInt("sounds") == 0)
		{
			PlayerPrefs.SetInt("sounds",1);
			Sound.GetComponent<Image>().sprite = loud;
		}
		else
		{
			PlayerPrefs.SetInt("sounds", 0);
			Sound.GetComponent<Image>().sprite = loudless;
		}
	}

	public void MusicPressed()
	{
		if (PlayerPrefs.GetInt("music") == 0)
		{
			audio.Play();
			PlayerPrefs.SetInt("music", 1);
			Music.GetComponent<Image>().sprite = loud;
		}
		else
		{
			audio.Pause();
			PlayerPrefs.SetInt("music", 0);
			Music.GetComponent<Image>().sprite = loudless;
		}
	}
	// Update is called once per frame
	void Update()
	{

	}
}

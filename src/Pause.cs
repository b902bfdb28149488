/*
 * Switches the level's canvases for the pause, settings and result screens, and loads scenes from
 * their buttons. Each handler enables one panel and disables the others. col is turned off while
 * the pause panel is open and back on when returning to play. helpPressed starts ShowAdWhenReady
 * and loads the solution scene when an ad is ready; otherwise it shows the AdsNotReady notice,
 * which any key press hides again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;
public class Pause : MonoBehaviour {

    public Canvas pause;
    public Canvas settings;
    public Canvas standard;
    public Collider col;
    public Canvas Win;
    public Canvas lost;
    public Canvas AdsNotReady;

    // Use this for initialization
    void Start () {
        // A level opens with only the standard canvas shown.
        Win.enabled = false;
        lost.enabled = false;
        pause.enabled = false;
        settings.enabled = false;
        standard.enabled = true;
        AdsNotReady.enabled = false;
    }

    public void helpPressed()
    {
       
        if (Advertisement.IsReady())
        {
            Advertisement.Initialize("YOUR_GAME_ID", false);
            StartCoroutine(ShowAdWhenReady());
            SceneManager.LoadScene("LevelSceneSolution");
        }
        else
        {
            AdsNotReady.enabled = true;
        }
    }

    /// <summary>
    /// Waits one frame at a time until an ad is ready, then shows it.
    /// </summary>
    private System.Collections.IEnumerator ShowAdWhenReady()
    {
        while (!Advertisement.IsReady())
        {
            yield return null;
        }

        Advertisement.Show();
    }

    public void pausePressed()
    {
        pause.enabled = true;
        settings.enabled = false;
        standard.enabled = false;
        col.enabled = false;
    }

    public void backPressed()
    {
        pause.enabled = false;
        settings.enabled = false;
        standard.enabled = true;
        col.enabled = true;
    }

    public void settingsPressed()
    {
        pause.enabled = false;
        settings.enabled = true;
        standard.enabled = false;
    }

    public void nextLevelPressed()
    {
        // Moves to the next level by raising levelNumber, which LevelScene reads when it loads.
        int levelnumber = PlayerPrefs.GetInt("levelNumber");
        levelnumber++;
        PlayerPrefs.SetInt("levelNumber", levelnumber);
        SceneManager.LoadScene("LevelScene");
    }

    public void RetryPressed()
    {
        // Reloading LevelScene replays the same levelNumber.
        SceneManager.LoadScene("LevelScene");
    }

    public void settingsBackPressed()
    {
        pause.enabled = true;
        settings.enabled = false;
        standard.enabled = false;
    }

    public void HomePressed()
    {
        col.enabled = true;
        SceneManager.LoadScene("Start");
    }

    void Update()
    {
        if (Input.anyKey)
        {
            AdsNotReady.enabled = false;
        }
    }
}

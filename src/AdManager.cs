using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows Unity Ads and logs how each ad ended; the game ID comes from the serialized field.
/// </summary>
public class AdManager : MonoBehaviour {

    #region Public Properties

     [SerializeField]
     private string gameID = "YOUR_UNITY_ADS_GAME_ID";


    #endregion

    #region Methods

    private void Awake () {
        // The second argument turns on test mode, so shown ads are test ads.
        Advertisement.Initialize (gameID, true);
    }

    // Call this function on a bottom press, or something to show the ad
    public void ShowAd(string zone = "") {
        // An empty zone is turned into null so the default placement is used.
        if(string.Equals(zone, string.Empty)) {
            zone = null;
        }

        ShowOptions options = new ShowOptions()
        {
            resultCallback = AdCallbackhandler, //Lägger till en callbackhandler för vad som ska göras med reklamens result

        };

        // Show is only attempted when the zone is ready; otherwise the call does nothing and no
        // callback fires.
        if(Advertisement.IsReady(zone)) {//Check if we can use the ad anywhere
            Advertisement.Show(zone, options);

        }
    }

    #endregion

    private void AdCallbackhandler(ShowResult result) {
        switch(result) {

            case ShowResult.Finished:
                Debug.Log ("Ad Finished. Rewarding player...");
                break;
            case ShowResult.Skipped:
                Debug.Log ("Ad skipped. Son, I am dissapointed in you");
                break;

            case ShowResult.Failed:
                Debug.Log ("I swear this has never happened to me before");
                break;
        }
    }

    /// <summary>
    /// Freezes time while an ad plays and restores the previous time scale afterwards.
    /// </summary>
    private System.Collections.IEnumerator WaitForAd () {
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;

        // Waits one frame so the ad has a chance to start before isShowing is polled.
        yield return null;

        while (Advertisement.isShowing)
            yield return null;

        Time.timeScale = currentTimeScale;
    }
}

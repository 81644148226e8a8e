using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

[RequireComponent(typeof(Button))]
public class RewardedAdsButton : MonoBehaviour, IUnityAdsListener
{
    // PLACE HERE YOUR ADS GAMEID
    string gameId = "YOUR_GAME_ID";
    public string myPlacementId = "rewardedVideo";
    Button myButton;

    // Initialize the button
    void Start()
    {
        myButton = GetComponent<Button>();
        // The button starts disabled unless the placement is already ready; OnUnityAdsReady
        // enables it later.
        myButton.interactable = Advertisement.IsReady(myPlacementId);
        if (myButton)
        {
            // Map the ShowRewardedVideo function to the button’s click listener:
            myButton.onClick.AddListener(ShowRewardedVideo);
        }

        // The listener is added before Initialize so readiness callbacks raised during setup reach
        // this button.
        Advertisement.AddListener(this);
        Advertisement.Initialize(gameId, false);
    }

    // The ads service outlives the scene, so a destroyed button stops listening.
    void OnDestroy()
    {
        Advertisement.RemoveListener(this);
    }

    // Implement a function for showing a rewarded video ad:
    void ShowRewardedVideo()
    {
        Advertisement.Show(myPlacementId);
    }
    // Implement IUnityAdsListener interface methods:
    public void OnUnityAdsReady(string placementId)
    {
        // If the ready Placement is rewarded, activate the button: 
        if (placementId == myPlacementId)
        {
            myButton.interactable = true;
        }
    }
    /// <summary>
    /// Only a fully watched video skips the level, and a LevelsManager must exist in the scene for
    /// that call.
    /// </summary>
    public void OnUnityAdsDidFinish(string placementId, ShowResult showResult)
    {
        // Define conditional logic for each ad completion status:
        if (showResult == ShowResult.Finished)
        {
            // Reward the user for watching the ad to completion.
            FindObjectOfType<LevelsManager>().SkipLevel();
        }
        else if (showResult == ShowResult.Skipped)
        {
            // Do not reward the user for skipping the ad.
        }
        else if (showResult == ShowResult.Failed)
        {
            Debug.LogWarning("The ad did not finish due to an error.");
        }
    }
    public void OnUnityAdsDidError(string message)
    {
    }

    public void OnUnityAdsDidStart(string placementId)
    {
        // Optional actions to take when the end-users triggers an ad.
    }
}

/*
 * Plays a rewarded Unity Ads video when asked and adds the reward to the player's benjis through
 * Banker only if the video is watched to the end. The outcome is reported in FBManager's info
 * text. ShowAd does nothing if the placement is not ready, and the result comes back later through
 * the callback to HandleShowResult.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace Assets.Scripts.UI
{
    public class AdManager : MonoBehaviour
    {
        public static AdManager instance = null;

        [SerializeField]
        private string placementId = "rewardedVideo";
        [SerializeField]
        private int reward = 10;

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        public void ShowAd()
        {
            if (Advertisement.IsReady(placementId))
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleShowResult;
                Advertisement.Show(placementId, options);
            }
        }

        //Only an ad watched to the end grants benjis
        private void HandleShowResult(ShowResult result)
        {
            if (result == ShowResult.Finished)
            {
                Banker.instance.AddBenjis(reward);
                GS.FBManager.instance.SetInfoText("You earned " + reward + " Benjis!");
            }
            else
            {
                // Both skipped and failed ads end up here.
                GS.FBManager.instance.SetInfoText("Ad not watched: no Benjis.");
            }
        }
    }
}

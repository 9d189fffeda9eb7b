/*
 * Stages of a video flow: default, video ad, MoPub, or walkthrough.
 */
namespace JalleTra.UILogic
{
    public enum VideoProcessState
    {
        videoDefault,
        showVideoAd,
        showMopub,
        showWalkthroughByPlugin,
        showWalkthroughByUrl
    }
}

// Plain stand-in for the ELVEVIO YouTube video player plug-in: no video is shown; a video asked
// for is logged and reported stopped at once.
using Boomlagoon.JSON;

namespace ELVEVIO
{
    public static class ELVEVIO_YouTube
    {
        public static event ELVEVIO_VideoStoppedDel VideoPlaybackEvent;

        public static string Key { get; private set; }

        public static void Init(string key)
        {
            Key = key;
        }

        public static void PlayVideo(string videoId, bool showControls, bool closeOnEnd)
        {
            UnityEngine.Debug.Log("YouTube video " + videoId);
            if (VideoPlaybackEvent != null)
            {
                VideoPlaybackEvent(new JSONObject());
            }
        }
    }
}

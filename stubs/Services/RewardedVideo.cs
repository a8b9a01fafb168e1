// Stands in for the ad network's rewarded videos: a full-screen video the player chooses to
// watch for a reward. Here every video plays at once and is reported as watched to the end.
using System;

namespace Services
{
    public static class RewardedVideo
    {
        /// <summary>How many videos have been played.</summary>
        public static int PlayedCount { get; private set; }

        /// <summary>
        /// Plays a video and reports through onFinished whether it was watched to the end
        /// (true) or could not be shown (false).
        /// </summary>
        public static void Show(Action<bool> onFinished)
        {
            PlayedCount++;
            Console.WriteLine("[Services] Rewarded video: played, watched to the end");
            onFinished(true);
        }
    }
}

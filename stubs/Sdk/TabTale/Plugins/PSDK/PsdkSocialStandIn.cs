// Stand-in for the PSDK (TabTale.Plugins.PSDK): social sign-in, leaderboards and achievements.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// Signs in as a local player one frame after it is asked, and keeps the scores and achievement
    /// progress sent to it.
    /// </summary>
    public class PsdkSocialStandIn : IPsdkSocial
    {
        private const string PlayerId = "local-player";

        private bool signedIn;

        public Dictionary<string, long> Scores { get; } = new Dictionary<string, long>();
        public Dictionary<string, float> Achievements { get; } = new Dictionary<string, float>();

        public void Init()
        {
            Authenticate();
        }

        public void Authenticate()
        {
            Debug.Log("PSDK social: sign-in asked");
            PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
            events.OnFollowingFrames(() =>
            {
                signedIn = true;
                Debug.Log("PSDK social: signed in as " + PlayerId);
                events.RaiseSocialAuthenticate(true);
            });
        }

        public void SignOut()
        {
            Debug.Log("PSDK social: sign-out asked");
            PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
            events.OnFollowingFrames(() =>
            {
                signedIn = false;
                Debug.Log("PSDK social: signed out");
                events.RaiseSocialSignOut();
            });
        }

        public bool IsAuthenticated()
        {
            return signedIn;
        }

        public void SetPlayerScore(string leaderboardId, long score)
        {
            Scores[leaderboardId] = score;
            Debug.Log("PSDK social: score " + score + " on leaderboard " + leaderboardId);
        }

        public void ReportProgress(string achievementId, float progress)
        {
            Achievements[achievementId] = progress;
            Debug.Log("PSDK social: achievement " + achievementId + " at " + progress);
        }

        public void ShowLeaderboard()
        {
            Debug.Log("PSDK social: leaderboard " + string.Join(", ", Scores.Select(s => s.Key + "=" + s.Value)));
        }

        public void ShowAchievements()
        {
            Debug.Log("PSDK social: achievements " + string.Join(", ", Achievements.Select(a => a.Key + "=" + a.Value)));
        }
    }
}

/*
 * Wraps Unity's Social API for sign-in, the player's best score, the leaderboard screen and score
 * reporting, all against one leaderboard id; results come back through callbacks once Social
 * answers.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Google Play 游戏服务: 登录, 排行榜 (GPGSIds.leaderboard_score)
/// </summary>
public class GooglePlayGameService : ILTGameService
{
    public void Login(Action onSuccess, Action onFailed)
    {
        Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                if (onSuccess != null) onSuccess();
            }
            else if (onFailed != null)
            {
                onFailed();
            }
        });
    }

    public void LoadSelfHighScore(Action<float> onLoadHighScore)
    {
        Social.LoadScores(GPGSIds.leaderboard_score, scores =>
        {
            // Keeps the highest value among the returned scores that belong to the local user; if
            // none match, the callback gets 0.
            long best = 0;
            foreach (IScore score in scores)
            {
                if (score.userID == Social.localUser.id && score.value > best) best = score.value;
            }
            onLoadHighScore(best);
        });
    }

    public bool ShowLeaderBoard()
    {
        // Returns false without opening anything when not signed in, so the caller can sign in and
        // try again.
        if (!Social.localUser.authenticated)
        {
            return false;
        }
        Social.ShowLeaderboardUI();
        return true;
    }

    public void PostScore(long score)
    {
        Social.ReportScore(score, GPGSIds.leaderboard_score, success => Debug.Log("PostScore " + score + ": " + success));
    }
}

/*
 * Game service contract: login with callbacks, loading own high score, showing a leaderboard and
 * posting a score.
 */
using System;
    
public interface ILTGameService
{
    void Login(Action onSuccess, Action onFailed);
    void LoadSelfHighScore(Action<float> onLoadHighScore);
    bool ShowLeaderBoard();
    void PostScore(long score);
}

/*
 * Signs the player in to the online game service through Social and passes on its screens,
 * reports and achievements. Authenticating is true from the request until the answer.
 */
using UnityEngine;

public class GameManager
{
    static GameManager sInstance = new GameManager();
    bool mAuthenticated, mAuthenticating;

    public static GameManager Instance { get { return sInstance; } }
    public bool Authenticated { get { return mAuthenticated; } }
    public bool Authenticating { get { return mAuthenticating; } }

    public void Authenticate()
    {
        if (mAuthenticated || mAuthenticating) { return; }
        mAuthenticating = true;
        Social.localUser.Authenticate(ok =>
        {
            mAuthenticating = false;
            mAuthenticated = ok;
        });
    }

    public void SignOut()
    {
        mAuthenticated = false;
    }

    public void ShowAchievementsUI()
    {
        Social.ShowAchievementsUI();
    }

    public void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }

    public void UnlockAchievement(string id)
    {
        Social.ReportProgress(id, 100.0, ok => { });
    }
}

/*
 * Keeps the best score and the sign-in state for the online game service, reports scores and
 * unlocks achievements. The score is held XOR-masked in memory. "Conectado" is saved with 1
 * meaning "don't sign in at launch": Start reads it (through Awake) to decide whether to
 * authenticate, and the sign-in, achievements and leaderboard buttons change it.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class GestorDatos : MonoBehaviour {
    public AudioClip UiBeepFx;
    public GameObject bgmas;
    int userCancelled;
    public Text logintx;

    int key;
    int _total;

    int oldPto;

    /// <summary>
    /// Keeps only value XOR key; each set picks a new random key. Example: with key 7, setting 100
    /// stores 99, and reading gives 99 ^ 7 = 100.
    /// </summary>
    public int BestTop
    {
        get
        {
            return _total ^ key;
        }
        set
        {
            key = UnityEngine.Random.Range(0, int.MaxValue);
            _total = value ^ key;
        }
    }

    static Action<bool> kw;

    void Awake()
    {
        userCancelled = PlayerPrefs.GetInt("Conectado");
    }

	public void Mandar()
    {
        // Writes the current run's points without comparing them to the saved value; the result of
        // the leaderboard report is ignored.
        BestTop = MasterCore.misPtos;
       
        PlayerPrefs.SetInt("BestTop", BestTop);
        {
            Social.ReportScore(BestTop, "LEADERBOARD_ID", success => { });
        }
    }

	// Use this for initialization
	void Start () {
        if(userCancelled == 0)
        {
            GameManager.Instance.Authenticate();
        }

        // If no sign-in is running or done, the flag is set to 1, so later launches skip
        // automatic sign-in until the achievements or leaderboard button sets it back to 0.
        if(GameManager.Instance.Authenticated)
        {
            oldPto = PlayerPrefs.GetInt("Monos");
            logintx.text = "LogOut";
        }

        else
        {
            if (!GameManager.Instance.Authenticating)
            {
                userCancelled = 1;
                PlayerPrefs.SetInt("Conectado", 1);
            }
            logintx.text = "LogIn";
        }

	}
	
	
	private void Beep()
	{	AudioSource.PlayClipAtPoint(UiBeepFx, Vector3.zero);	}

    public void OnSignIn()
    {
        // Ignores presses while a sign-in is in progress so that requests don't overlap.
        if (GameManager.Instance.Authenticating) { return; }       

        Beep();

        if (GameManager.Instance.Authenticated)
        {
            Beep();

            // Signing out by hand also turns off automatic sign-in for later launches.
            GameManager.Instance.SignOut();
            logintx.text = "LogIn";
            userCancelled = 1;
            PlayerPrefs.SetInt("Conectado", 1);
        }
        else
        {
            GameManager.Instance.Authenticate();
            logintx.text = "Connecting";
        }
    }


	public void OnAchievements() 
	{	Beep();
        GameManager.Instance.ShowAchievementsUI();
        userCancelled = 0;
        PlayerPrefs.SetInt("Conectado", 0);
        // Opening achievements or the leaderboard turns automatic sign-in back on and starts
        // signing in if the player is signed out.
        if (!GameManager.Instance.Authenticated) { GameManager.Instance.Authenticate(); }
    }
	
	public void OnHighScores() 
	{	Beep();
        GameManager.Instance.ShowLeaderboardUI();
        if(!GameManager.Instance.Authenticated)
        {
            GameManager.Instance.Authenticate();
        }
        userCancelled = 0;
        PlayerPrefs.SetInt("Conectado", 0);
        
    }




    /// <summary>
    /// Indices 0 to 6 each match one achievement; the local flag is saved even when offline, and
    /// any other index does nothing.
    /// </summary>
    public void CheckLogro(int cual)
    {
        switch(cual)
        {
            case 0:
                if(GameManager.Instance.Authenticated)
                {
                    GameManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_1");
                }
                PlayerPrefs.SetInt("Vegeta", 1);
                break;

            case 1:
                if(GameManager.Instance.Authenticated)
                {
                    GameManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_2");
                }
                PlayerPrefs.SetInt("ThugLife", 1);
                break;

            case 2:
                if(GameManager.Instance.Authenticated)
                {
                    GameManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_3");
                }
                PlayerPrefs.SetInt("OnePunch", 1);
                break;

            case 3:
                if(GameManager.Instance.Authenticated)
                {
                    GameManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_4");
                }
                PlayerPrefs.SetInt("Cthulhu", 1);
                break;

            case 4:
                if(GameManager.Instance.Authenticated)
                {
                    GameManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_5");
                }
                PlayerPrefs.SetInt("Goku", 1);
                break;

            case 5:
                if(GameManager.Instance.Authenticated)
                {
                    GameManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_6");
                }
                PlayerPrefs.SetInt("DarthVader", 1);
                break;

            case 6:
                if(GameManager.Instance.Authenticated)
                {
                    GameManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_7");
                }
                PlayerPrefs.SetInt("BobaFett", 1);
                break;
        }
    }
}

/*
 * Wraps Google Play Games sign-in, achievements and leaderboards behind static methods. Start
 * stores the instance, makes Play Games the platform behind Unity's Social API and tries to sign
 * in. The Show methods call Instance.SignIn when the user is not authenticated, so Start must have
 * run before they are used. Every result callback has an empty body, so success flags are never
 * checked.
 */
using UnityEngine;

using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class PlayGamesScript : MonoBehaviour
{
    public static PlayGamesScript Instance { get; private set; }

    private void Start()
    {
        Instance = this;
        // Activation has to come before the Social calls, because it is what makes Social.Active a
        // PlayGamesPlatform for the casts in the Show methods.
        PlayGamesPlatform.Activate();
        SignIn();
    }
    void SignIn()
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) => {

            });
        }
    }

    public static void UnlockAchievement(string id)
    {
        // A progress of 100 reports the achievement as fully unlocked rather than partly done.
        Social.ReportProgress(id, 100, (bool success) => {
           
        });
    }
    public static void IncrementAchievement(string id, int stepsToIncrement)
    {
        PlayGamesPlatform.Instance.IncrementAchievement(id, stepsToIncrement, (bool success) => {
            
        });

    }
    public static void ShowAchievementsUI()
    {
        if (Social.localUser.authenticated)
        {
            ((PlayGamesPlatform)Social.Active).ShowAchievementsUI();
        }
        else
        {
            Instance.SignIn();
            Debug.Log("Not Logged in");
        }

    }
  

    public static void AddScoreToLeaderboard(string leaderboardId, long score)
    {
        Social.ReportScore(score, leaderboardId, (bool success) => {
           
        });
    }
    public static void ShowLeaderboardsUI()
    {
        if (Social.localUser.authenticated)
        {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI();
        }
        else
        {
            Instance.SignIn();
            Debug.Log("Not Logged in");
        }

    }
    
}

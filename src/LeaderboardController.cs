/*
 * Submits the "openlevel" value as a score to Google Play Games on Android or through Unity's
 * Social API elsewhere, and opens the matching leaderboard UI. Awake publishes the most recently
 * awakened instance as Instance. Off Android, Start first checks that a web request succeeds, then
 * authenticates the local user and submits the score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using SA.Common.Pattern;

public class LeaderboardController : MonoBehaviour
{
    public string idLeaderboardADRHightLevel;
    public string idLeaderboardIOS;
    private static LeaderboardController instance;
   
    public static LeaderboardController Instance
    {
        get { return instance;}
       
    }
    void Awake ()
    {
        instance = this;
    }
   
void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Show_LeaderBoard_SignIn(false); 
        }
        else
        {
            StartCoroutine(checkInternetConnection((isConnected) =>  {
                if (isConnected)
                {
                    // The callback submits the score whether or not authentication succeeded.
                    Social.localUser.Authenticate((bool success) =>
                    {
                        submitHighScore(PlayerPrefs.GetInt("openlevel"));
                    });
                }
            }));
        }
       
    }


    public void ShowLeaderboar()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Show_LeaderBoard_SignIn(true);
        }
        else
        {
            submitHighScore(PlayerPrefs.GetInt("openlevel"));
            showLeaderBoardsUI();
        }
    }
    /// <summary>
    /// Reports false on any request error and true otherwise, and only after the whole response has
    /// arrived.
    /// </summary>
    IEnumerator checkInternetConnection(System.Action<bool> action)
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }

    //report ios
    public void showLeaderBoardsUI()
    {
        Social.ShowLeaderboardUI();
        submitHighScore(PlayerPrefs.GetInt("openlevel"));
    }
  
    public void submitHighScore(int score)
    {
        // The report result is ignored.
        Social.ReportScore(score, idLeaderboardIOS, success => {});
    }

    /// <summary>
    /// Same flow as LeaderboardAndroid but with "openlevel" and idLeaderboardADRHightLevel; while
    /// disconnected it only starts connecting.
    /// </summary>
    private void Show_LeaderBoard_SignIn(bool show)
    {


        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            GooglePlayManager.Instance.SubmitScoreById(idLeaderboardADRHightLevel, PlayerPrefs.GetInt("openlevel"));
            if (show)
            {
                GooglePlayManager.Instance.ShowLeaderBoardsUI();
            }
        }
        else
        {
            GooglePlayConnection.Instance.Connect();
        }
    }


}

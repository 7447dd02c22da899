/*
 * Submits the stored "scoreMax" to a Google Play leaderboard and can open the leaderboard UI.
 */
using SA.Common.Pattern;
using UnityEngine;

public class LeaderboardAndroid : MonoBehaviour {

	public string idLeaderboard;
 
    private void Start()
    {
        Show_LeaderBoard_SignIn(false);
    }
    public void Show_LeaderBoard_SignIn(bool show)
    {


        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            GooglePlayManager.Instance.SubmitScoreById(idLeaderboard, PlayerPrefs.GetInt("scoreMax")); 
            if (show)
            {
                GooglePlayManager.Instance.ShowLeaderBoardsUI();
            }
        }
        else
        {
            // While disconnected the call only starts connecting; the score is submitted on a
            // later call once connected.
            GooglePlayConnection.Instance.Connect();
        }
    }
}

/*
 * Checks the StartGame menu after a fresh World.Launch: panel switching, the 30 level buttons and
 * their locks, the scroll stops of the level list, shop tabs, links, leaderboards, the intro and
 * startup logging. The output that World.Run returns is how the tests see animator triggers,
 * opened URLs and plug-in calls. Saved values passed to Launch set the starting progress.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    static UIStartGame UI => UIStartGame.Instance;

    [Fact]
    public void PanelsSwitchFromTheMenuButtons()
    {
        World.Launch("StartGame");
        Assert.True(UI.StartGameObj.activeSelf);
        World.Run("MenuGame");
        Assert.True(UI.MenuGameObj.activeSelf);
        Assert.False(UI.StartGameObj.activeSelf);
        World.Run("ShopGame");
        Assert.True(UI.ShopGameObj.activeSelf);
        Assert.False(UI.MenuGameObj.activeSelf);
        World.Run("SettingGame");
        Assert.True(MusicManager.Instance.canvasSetting.activeSelf);
        // StartGame also closes the shop and the settings canvas opened above.
        World.Run("StartGame");
        Assert.True(UI.StartGameObj.activeSelf);
        Assert.False(UI.ShopGameObj.activeSelf);
        Assert.False(MusicManager.Instance.canvasSetting.activeSelf);
    }

    [Fact]
    public void LevelButtonsOpenUpToTheNextLevelAndLockedOnesAreRefused()
    {
        World.Launch("StartGame", ("openlevel", 3));
        Assert.Equal(30, UI.SumButtonLevel.Count);
        // Child 3 of each button holds its label, and the labels run 1 to 30 in list order.
        Assert.Equal(Enumerable.Range(1, 30).Select(i => i.ToString()), UI.SumButtonLevel.Select(b => b.transform.GetChild(3).GetComponent<UnityEngine.UI.Text>().text));
        // Child 2 is inactive on levels 1 to 4 and active from 5, so with openlevel 3 the next
        // level, 4, is still open.
        Assert.Equal(new[] { false, false, false, false, true }, UI.SumButtonLevel.Take(5).Select(b => b.transform.GetChild(2).gameObject.activeSelf));
        // Child 0 marks the button of level 4, the first one past openlevel.
        Assert.True(UI.SumButtonLevel[3].transform.GetChild(0).gameObject.activeSelf);

        // A locked level prints no fight trigger, and the FightOpend after it leaves the menu
        // scene in place.
        Assert.DoesNotContain("SetTrigger fight", World.Run("OpenLevel:5", "FightOpend"));
        Assert.Equal("StartGame", SceneManager.GetActiveScene().name);
        Assert.Contains("SetTrigger fight", World.Run("OpenLevel:4"));
        World.Run("FightOpend");
        Assert.Equal("level4", SceneManager.GetActiveScene().name);
        Assert.NotNull(UIManaer.Instance);
    }

    [Fact]
    public void TheLevelListStartsNearTheLatestLevelAndScrollsToItsStops()
    {
        World.Launch("StartGame", ("openlevel", 12));
        World.Run("MenuGame");
        // With openlevel 12 the list starts at 0.449. Each command then moves to a stop: up 0.5,
        // down 0.25, faster up 0.34, faster down 0.
        Assert.Equal(0.449f, UI.myScrollRect.horizontalNormalizedPosition, 3);
        World.Run("UpMenu");
        Assert.Equal(0.5f, UI.myScrollRect.horizontalNormalizedPosition, 3);
        World.Run("DownMenu");
        Assert.Equal(0.25f, UI.myScrollRect.horizontalNormalizedPosition, 3);
        World.Run("UpFasterMenu");
        Assert.Equal(0.34f, UI.myScrollRect.horizontalNormalizedPosition, 3);
        World.Run("DownFasterMenu");
        Assert.Equal(0f, UI.myScrollRect.horizontalNormalizedPosition, 3);
    }

    /// <summary>
    /// These rows trace stops at 0, 0.09, 0.25, 0.5, 0.65, 0.85 and 1 for up and down, and for the
    /// faster pair they move from 0.73 to 1 and to 0.34. The start is rounded first: 0.249 counts
    /// as 0.25, so UpMenu moves on to 0.5. At 1, UpMenu stays put.
    /// </summary>
    [Theory]
    [InlineData("UpMenu", 0.25f, 0.5f)]
    [InlineData("UpMenu", 0.249f, 0.5f)]
    [InlineData("UpMenu", 0.65f, 0.85f)]
    [InlineData("UpMenu", 1f, 1f)]
    [InlineData("DownMenu", 0.25f, 0.09f)]
    [InlineData("DownMenu", 0.09f, 0f)]
    [InlineData("DownMenu", 0.85f, 0.65f)]
    [InlineData("DownMenu", 1f, 0.85f)]
    [InlineData("UpFasterMenu", 0.73f, 1f)]
    [InlineData("DownFasterMenu", 0.73f, 0.34f)]
    public void ScrollingStopsAtTheNextStopPastARoundedPosition(string command, float from, float to)
    {
        // openlevel 0 only sets a starting state, and the position is then overwritten.
        World.Launch("StartGame", ("openlevel", 0));
        World.Run("MenuGame");
        UI.myScrollRect.horizontalNormalizedPosition = from;
        World.Run(command);
        Assert.Equal(to, UI.myScrollRect.horizontalNormalizedPosition, 3);
    }

    [Theory]
    [InlineData(3, 0.099f)]
    [InlineData(7, 0.178f)]
    [InlineData(30, 0.99f)]
    public void TheMenuPositionFollowsTheOpenLevelBand(int openlevel, float position)
    {
        World.Launch("StartGame", ("openlevel", openlevel));
        World.Run("MenuGame");
        Assert.Equal(position, UI.myScrollRect.horizontalNormalizedPosition, 3);
    }

    [Fact]
    public void ShopTabsSwitchBetweenWeaponsAndExplosives()
    {
        World.Launch("StartGame");
        Assert.True(UI.WeaponsObj.activeSelf);
        World.Run("StoreExplosion");
        Assert.True(UI.ExplosionObj.activeSelf);
        Assert.False(UI.WeaponsObj.activeSelf);
        // Each tab swap also swaps which of the two indicator objects per tab is active.
        Assert.True(UI.XanhExplosion.activeSelf);
        Assert.True(UI.XamWeapons.activeSelf);
        World.Run("StoreWeapons");
        Assert.True(UI.WeaponsObj.activeSelf);
        Assert.False(UI.ExplosionObj.activeSelf);
        Assert.True(UI.XanhWeapons.activeSelf);
        Assert.True(UI.XamExplosion.activeSelf);
    }

    [Fact]
    public void ShareAndRateOpenTheStoreLink()
    {
        World.Launch("StartGame");
        string shown = World.Run("ShareFacebook", "RateApp");
        // The share address carries the store address percent-encoded as its u parameter.
        Assert.Contains("OpenURL: https://www.facebook.com/sharer/sharer.php?u=https%3A%2F%2Fplay.google.com", shown);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.shooter", shown);
    }

    [Fact]
    public void TheLeaderboardShowsTheOpenLevelOnEachPlatform()
    {
        World.Launch("StartGame", ("openlevel", 7));
        Assert.Contains("Play Games leaderboard leaderboard_high_level: 7", World.Run("LeaderBroad"));
        // The platform is changed after launch, so the second call in the same scene goes down the
        // iOS path.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Contains("Leaderboard ios_high_level: 7", World.Run("LeaderBroad"));
    }

    [Fact]
    public void TheAndroidLeaderboardGetsTheBestScore()
    {
        World.Launch("StartGame", ("scoreMax", 77));
        // On Android this leaderboard reports scoreMax, not openlevel.
        Assert.Contains("Play Games leaderboard leaderboard_score_max: 77", World.Run("Show_LeaderBoard_SignIn:true"));
    }

    [Fact]
    public void TheIntroIsRecordedAndStartsTheLevelMusic()
    {
        World.Launch("StartGame");
        Assert.True(MusicManager.Instance.musicMenu.isPlaying);
        World.Run("Intro");
        Assert.Equal(1, World.Pref("intro"));
        Assert.True(MusicManager.Instance.musicLevel.isPlaying);
        Assert.False(MusicManager.Instance.musicMenu.isPlaying);
    }

    [Fact]
    public void AnalyticsStartTracking()
    {
        World.Launch("StartGame");
        // Launching alone prints the tracking line exactly twice.
        Assert.Equal(2, World.Log.Split('\n').Count(l => l.Contains("Google Analytics: tracking started")));
        Assert.Contains("Google Analytics: tracker UA-00000000-0", World.Log);
    }
}

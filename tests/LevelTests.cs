/*
 * Drives in-level commands through World.Run after a fresh World.Launch into a level scene and
 * checks scenes, time scale, panels, prefs and printed output. Leaving a level first prints an
 * animator trigger, and the scene changes only on the following FightOpenLevel, so the tests run
 * both. The panel chosen on the way out is checked on UIStartGame after StartGame loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    static UIManaer UI => UIManaer.Instance;

    [Fact]
    public void LevelsReloadAdvanceAndGoBackToTheChosenMenuPanel()
    {
        World.Launch("level3");
        UIManaer first = UI;
        World.Run("ReloadSence", "FightOpenLevel");
        Assert.Equal("level3", SceneManager.GetActiveScene().name);
        // Reloading must build a new UIManaer rather than keep the earlier one.
        Assert.NotSame(first, UI);

        World.Run("Setting");
        Assert.True(MusicManager.Instance.canvasSetting.activeSelf);
        World.Run("PauseGamePlay");
        Assert.Equal(0, Time.timeScale);
        Assert.True(ManagerScore.Instance.panelPause.activeSelf);
        // A level picked from the pause panel prints the fight trigger and restores time to 1
        // before any scene change.
        Assert.Contains("SetTrigger fight", World.Run("OpenLevel:level7"));
        Assert.Equal(1, Time.timeScale);
        World.Run("FightOpenLevel");
        Assert.Equal("level7", SceneManager.GetActiveScene().name);

        World.Run("BackShopGame", "FightOpenLevel");
        Assert.Equal("StartGame", SceneManager.GetActiveScene().name);
        Assert.True(UIStartGame.Instance.ShopGameObj.activeSelf);
        Assert.False(UIStartGame.Instance.StartGameObj.activeSelf);
        Assert.True(MusicManager.Instance.musicMenu.isPlaying);
    }

    [Theory]
    [InlineData("BackStartGame", "StartGameObj")]
    [InlineData("BackMenuGame", "MenuGameObj")]
    public void BackButtonsResumeTimeAndChooseThePanel(string command, string panel)
    {
        World.Launch("level2");
        World.Run("PauseGamePlay", command);
        Assert.Equal(1, Time.timeScale);
        World.Run("FightOpenLevel");
        // The panel is read by field name, so each row must name a public GameObject field of
        // UIStartGame.
        Assert.True(((GameObject)typeof(UIStartGame).GetField(panel).GetValue(UIStartGame.Instance)).activeSelf);
        Assert.False(UIStartGame.Instance.ShopGameObj.activeSelf);
    }

    [Fact]
    public void TheNextLevelFollowsTheSceneNumber()
    {
        World.Launch("level9");
        World.Run("NextSence", "FightOpenLevel");
        // Going from one digit to two checks that the scene number is incremented as a whole.
        Assert.Equal("level10", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ACompletedLevelOpensTheNextAndPaysItsCoinsOnce()
    {
        World.Launch("level3", ("openlevel", 2), ("coinsum", 50));
        // Completing level 3 raises openlevel from 2 to 3, and SetStartCount pays 300, taking 50
        // coins to 350.
        World.Run("SetNewCompleteLevel", "SetStartCount");
        Assert.Equal(3, World.Pref("openlevel"));
        Assert.Equal(350, World.Pref("coinsum"));
        World.Run("BackMenuGame", "FightOpenLevel");
        // 0.099 is the menu start for openlevel 3.
        Assert.Equal(0.099f, UIStartGame.Instance.myScrollRect.horizontalNormalizedPosition, 3);
        Assert.Contains("SetTrigger fight", World.Run("OpenLevel:4"));
        // Opening the next level must not pay the completed level again.
        Assert.Equal(350, World.Pref("coinsum"));
    }

    [Fact]
    public void CompletingAnEarlierLevelKeepsTheProgress()
    {
        World.Launch("level1", ("openlevel", 5));
        World.Run("SetNewCompleteLevel");
        // Completing a lower level must not lower openlevel.
        Assert.Equal(5, World.Pref("openlevel"));
    }

    [Fact]
    public void AWatchedVideoRewardsAndDoublesTheCoins()
    {
        World.Launch("level4", ("coinsum", 0));
        World.Run("SetStartCount", "GetButtonReward");
        Assert.True(UI.buttonWatchAds.activeSelf);
        World.Run("ButtonWatchAdsDis");
        Assert.False(UI.buttonWatchAds.activeSelf);
        Assert.True(UI.rewardWatchAds.activeSelf);
        World.Run("DoubleCoin", "RewardWatchAdsDis");
        // From zero, 800 means the level's payment counted twice.
        Assert.Equal(800, World.Pref("coinsum"));
        Assert.False(UI.rewardWatchAds.activeSelf);
    }

    [Fact]
    public void FlyTextsUseTheFreeSlotsOfThePool()
    {
        World.Launch("level1");
        World.Run("FlyTextGamePlay:50", "FlyTextGamePlay:20", "FlyTextGamePlay:30", "FlyTextGamePlay:40");
        // The pool has three texts, so the fourth value, 40, finds no free slot and is dropped.
        Assert.Equal(new[] { "50", "20", "30" }, UI.FlyText.ConvertAll(t => t.GetComponent<Text>().text));
        Assert.True(UI.FlyText.TrueForAll(t => t.activeSelf));
    }

    [Fact]
    public void InterstitialAndBannerAreShown()
    {
        World.Launch("level1");
        Assert.Contains("Interstitial ca-app-pub-", World.Run("ShowFullBaner"));
        Assert.Contains("Interstitial ca-app-pub-", World.Run("ShowFullBaner"));
        string banner = World.Run("RequestBanner", "ShowBaner", "Hidebaner");
        Assert.Contains("shown at Bottom", banner);
        Assert.Contains("hidden", banner);
    }
}

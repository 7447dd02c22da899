// The game's scenes, built as Unity loads them from the scene files: the objects, their components
// (Awake runs as each is added) and their inspector fields, then one frame so that Start runs.
using System;
using System.Linq;
using System.Reflection;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Build must follow SceneManager.LoadScene, through Load or from Program.Run after a command
/// changed the scene, because LoadScene only clears the old objects and makes no new ones.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Levels 1 to 30 can be built, and StartGame makes five groups of LevelCount / 5 = 6 buttons,
    /// 30 in all.
    /// </summary>
    public const int LevelCount = 30;

    /// <summary>
    /// Fill makes objects only for fields of exactly these declared types, and leaves a field of
    /// any other type, such as int or string, as it is.
    /// </summary>
    static readonly Type[] FilledTypes = { typeof(GameObject), typeof(Transform), typeof(Text), typeof(Button), typeof(Image), typeof(ScrollRect), typeof(Animator), typeof(AudioSource) };

    public static void Load(string name)
    {
        // LoadScene comes first, so the old scene's unkept objects are gone and each object made
        // in Build records the new active scene.
        SceneManager.LoadScene(name);
        Build(name);
    }

    /// <summary>Builds the objects of the active scene, as Unity does after LoadScene.</summary>
    public static void Build(string name)
    {
        if (name == "StartGame")
        {
            StartGame();
        }
        else if (name.StartsWith("level") && int.TryParse(name.Substring(5), out int level) && level >= 1 && level <= LevelCount)
        {
            Level(level);
        }
        else
        {
            // LoadScene has already made this scene active, yet it stays empty and no frame runs.
            Debug.Log("Scene '" + name + "' couldn't be loaded: it is not in the build");
            return;
        }
        // One frame runs Start for the new behaviours and then Update once, before any command.
        Engine.Frame();
    }

    static void StartGame()
    {
        Music();

        SellManager sell = Add<SellManager>("SellManager");
        // Awake has already run inside Add, so panelbuy is set only afterwards, hidden, with one
        // child per Buy value.
        sell.panelbuy = Child(sell.transform, "panelbuy", false);
        // Enum.GetNames keeps declaration order, so each view's child index equals its Buy value,
        // and its states come in order: open 0, success 1, fail 2.
        foreach (string offer in Enum.GetNames(typeof(Buy)))
        {
            GameObject view = Child(sell.panelbuy.transform, offer);
            foreach (string state in new[] { "open", "success", "fail" }) Child(view.transform, state);
        }

        Add<GameBillingManager>("GameBillingManager");

        UIStartGame ui = Add<UIStartGame>("UIStartGame");
        for (int group = 1; group <= 5; group++)
        {
            // Set stores the group in the field TrasIGLevel1 to TrasIGLevel5, or its transform if
            // that field is a Transform, and hands back the GameObject.
            GameObject buttons = Set(ui, "TrasIGLevel" + group, Child(ui.transform, "TrasIGLevel" + group));
            for (int i = 1; i <= LevelCount / 5; i++)
            {
                Transform button = Child(buttons.transform, "Button" + i).transform;
                Child(button, "Current", false);
                Child(button, "Frame");
                Child(button, "Lock");
                // Number starts empty, and Program.Argument finds a level button by its Number
                // text, so a command can pick a button only after that text is set.
                Label(button, "Number", "");
            }
        }
        foreach (string holder in new[] { "TrasIGShotgun", "TrasIgUzi", "TrasIgM16", "TrasIgBoom", "TrasIgFire", "TrasIgTulanh" })
        {
            Transform icons = Set(ui, holder, Child(ui.transform, holder)).transform;
            Child(icons, "Weapon");
            // Each weapon holder gets a visible Weapon child and five hidden icons, Icon1 to
            // Icon5.
            for (int i = 1; i <= 5; i++) Child(icons, "Icon" + i, false);
        }
        ui.FlyTextButton = Pool(ui.transform, "FlyTextButton");
        foreach (string hidden in new[] { "WeaponsObj", "ExplosionObj", "ObjPurcher", "MenuGameObj", "ShopGameObj" }) Set(ui, hidden, Child(ui.transform, hidden, false));
        // The prices and counts that the scene shows before any purchase.
        foreach (var (field, text) in new[] {
            ("BigClipCoin", "500"), ("BigClipText", "6"), ("ShotUpgradeCoin", "800"),
            ("uziAmmoCoin", "300"), ("uziUpgrade", "3000"), ("m16AmmoCoin", "400"), ("m16Upgrade", "3500"),
            ("boomAmmoCoin", "200"), ("boomUpgrade", "1000"), ("fireAmmoCoin", "250"), ("fireUpgrade", "1500"),
            ("tulanhAmmoCoin", "300"), ("tulanhUpgrade", "2000"),
            ("UziUnlocText", "2000"), ("M16UnlocText", "4000"), ("BoomUnlocText", "3000"),
            ("FireUnlocText", "5000"), ("TulanhUnlocText", "6000"), ("TextObj", "Pending...") })
        {
            Set(ui, field, Label(ui.transform, field, text));
        }
        // Fill comes after the explicit Sets, so it gives fresh children only to the fields still
        // null.
        Fill(ui);

        // The object is tagged "api", so FindGameObjectWithTag("api") finds it while it is active.
        Fill(Add<GameBillingManagerExample>("api", "api"));

        LoadAPIID api = Add<LoadAPIID>("LoadAPIID");
        // An unset API_LINK gives an empty link.
        api.linkId = Environment.GetEnvironmentVariable("API_LINK") ?? "";
        api.gameName = "shooter";

        LeaderboardController leaderboard = Add<LeaderboardController>("LeaderboardController");
        leaderboard.idLeaderboardADRHightLevel = "leaderboard_high_level";
        leaderboard.idLeaderboardIOS = "ios_high_level";
        Add<LeaderboardAndroid>("LeaderboardAndroid").idLeaderboard = "leaderboard_score_max";
        Add<FBAPI>("FBAPI").linkStore = "https://play.google.com/store/apps/details?id=com.example.shooter";
        Ads();
        Add<AnalyticADR>("AnalyticADR");
        Add<AlalyticAPI>("AlalyticAPI");
    }

    static void Level(int level)
    {
        Music();

        UIManaer ui = Add<UIManaer>("UIManaer");
        ui.flyText = Pool(ui.transform, "flyText");
        ui.buttonWatchAds = Child(ui.transform, "buttonWatchAds", false);
        ui.rewardWatchAds = Child(ui.transform, "rewardWatchAds", false);
        Fill(ui);

        ManagerScore score = Add<ManagerScore>("ManagerScore");
        // Level 3, for example, pays 100 * 3 = 300 coins.
        score.coinLevel = 100 * level;
        score.igLoader = Child(score.transform, "igLoader");
        score.igLoader.AddComponent<Image>();
        score.panelPause = Child(score.transform, "panelPause", false);
        Fill(score);

        Fill(Add<ManagerItem>("ManagerItem"));
        Ads();
    }

    /// <summary>The music object comes along from StartGame; a level started directly makes it.</summary>
    static void Music()
    {
        // The implicit bool is false for null or destroyed, and a MusicManager kept from StartGame
        // survives LoadScene, so a level reached from the menu reuses it.
        if (MusicManager.Instance) return;
        // Awake runs inside Add and sets Instance, before canvasSetting and Fill fill in the
        // fields.
        MusicManager music = Add<MusicManager>("MusicManager", "musicmanager");
        music.canvasSetting = Child(music.transform, "canvasSetting", false);
        Fill(music);
    }

    /// <summary>The ad unit ids are inspector values, so they are set before Awake requests the ads.</summary>
    static void Ads()
    {
        var ads = new GameObject("AdmodADS");
        // The object is hidden first, so AddComponent defers Awake, and SetActive(true) below runs
        // it once the three ids are set.
        ads.SetActive(false);
        AdmodADS admod = ads.AddComponent<AdmodADS>();
        admod.fullBaner = "ca-app-pub-1234567890123456/1111111111";
        admod.Baner = "ca-app-pub-1234567890123456/2222222222";
        admod.BanerVideo = "ca-app-pub-1234567890123456/3333333333";
        ads.SetActive(true);
    }

    /// <summary>
    /// The new object is active, so Awake runs inside AddComponent before the caller sets any
    /// field, and Ads avoids this by using a hidden object.
    /// </summary>
    static T Add<T>(string name, string tag = "Untagged") where T : Component =>
        new GameObject(name) { tag = tag }.AddComponent<T>();

    static GameObject Child(Transform parent, string name, bool active = true)
    {
        var child = new GameObject(name);
        // The parent is set before SetActive, so components added under a hidden parent wait to
        // wake until that parent is shown, even when active is true.
        child.transform.SetParent(parent);
        child.SetActive(active);
        return child;
    }

    static Text Label(Transform parent, string name, string text)
    {
        Text label = Child(parent, name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Transform Pool(Transform parent, string name)
    {
        Transform pool = Child(parent, name).transform;
        // Three hidden labels, FlyText1 to FlyText3, each start with an empty text.
        for (int i = 1; i <= 3; i++) Label(pool, "FlyText" + i, "").gameObject.SetActive(false);
        return pool;
    }

    static T Set<T>(Component component, string field, T value)
    {
        // GetField without flags finds only public fields, and the name must match one exactly.
        FieldInfo info = component.GetType().GetField(field);
        // A GameObject value goes into a Transform field as its transform, and any other value is
        // stored as given.
        info.SetValue(component, info.FieldType == typeof(Transform) ? (value as GameObject).transform : value);
        return value;
    }

    /// <summary>Each public field left empty gets an object of its own, named after the field.</summary>
    static void Fill(Component component)
    {
        foreach (FieldInfo field in component.GetType().GetFields().Where(f => !f.IsStatic && FilledTypes.Contains(f.FieldType)))
        {
            // A field already set, by Set or by hand, is kept.
            if (field.GetValue(component) != null) continue;
            GameObject value = Child(component.transform, field.Name);
            // For example, ManagerItem's Text LoadingText gets a child named LoadingText carrying
            // a new Text, a GameObject field gets the child itself, and a Transform field gets its
            // transform.
            field.SetValue(component, field.FieldType == typeof(GameObject) ? value : field.FieldType == typeof(Transform) ? value.transform : value.AddComponent(field.FieldType));
        }
    }
}

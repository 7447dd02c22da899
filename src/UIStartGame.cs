/*
 * Drives the main menu scene. It switches between the start, level-select, shop and settings
 * panels, animates the level-select scroll view toward fixed stop positions, and runs a coin shop
 * whose state is kept only in PlayerPrefs keys. Start creates missing keys with 0, collects the
 * level buttons and upgrade icons from child transforms, marks unlocked levels, and fills every
 * price label through SetCoinSum. Each purchase method checks a cap and the coin balance, deducts
 * the price shown on a label, increments a counter key and saves. It then calls its label
 * refresher and SetCoinSum, so every button's affordable or unaffordable look is recomputed
 * against the new balance. The scroll buttons only set a target and a flag, and Update moves the
 * scroll view one 0.01 step at a time until it reaches the target.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIStartGame : MonoBehaviour {
	/// <summary>
	/// Static handle to this menu. It is assigned in Start, not Awake, so code that reads it before
	/// this component's Start runs sees null or an earlier scene's object.
	/// </summary>
	public static UIStartGame Instance = null;

	/// <summary>
	/// The four top-level panels. StartGame, MenuGame and ShopGame each leave one of the first
	/// three active and hide the settings panel when it is set.
	/// </summary>
	public GameObject MenuGameObj;
	public GameObject StartGameObj;
	public GameObject ShopGameObj;
	public GameObject SettingGameObj;

	/// <summary>
	/// Coin balance labels for the two panels. SetCoinSum writes both from the "coinsum" key.
	/// </summary>
	public Text CoinSum;
	public Text CoinSumMenu;

	/// <summary>
	/// Containers whose children, from index 1 on, are the upgrade-level icons that Start copies
	/// into the matching Ig lists.
	/// </summary>
	public Transform TrasIGShotgun;
	public Transform TrasIgUzi;
	public Transform TrasIgM16;
	public Transform TrasIgBoom;
	public Transform TrasIgFire;
	public Transform TrasIgTulanh;
	/// <summary>
	/// Five containers of level buttons. Start joins their children in this order, so list index i
	/// is level i + 1 across all five containers.
	/// </summary>
	public Transform TrasIGLevel1;
	public Transform TrasIGLevel2;
	public Transform TrasIGLevel3;
	public Transform TrasIGLevel4;
	public Transform TrasIGLevel5;
	/// <summary>
	/// Parent of the pooled floating texts that FlyText reuses in turn.
	/// </summary>
	public Transform FlyTextButton;

	public GameObject PanelLoader;
	public GameObject PanelObj;
	public GameObject PanelObjText;
	/// <summary>
	/// Level number text from the last OpenLevel click, or the raw string passed to OpenLevelIntro.
	/// </summary>
	string level;
	public Image Igslider;
	float progress;
	public bool activateScenes;
	private int current = 0;
	/// <summary>
	/// One accumulator shared by all four scroll animations in Update. Whichever animation is
	/// running adds frame time to it and resets it when it passes timerDelay.
	/// </summary>
	private float timer = 0;
	public ScrollRect myScrollRect;
	/// <summary>
	/// Each scroll animation has its own flag and target. The Up and Down methods set them, and
	/// Update clears the flag once the rounded position no longer lies short of the target.
	/// </summary>
	bool isscroll;
	bool isscrolldown;
	float indexnext;
	float indexdown;
	bool isscrollupfaster;
	bool isscrolldownfaster;
	float indexnextupfaster;
	float indexdownfaster;
	public Text loadingText;

	/// <summary>
	/// Minimum time between 0.01 scroll steps. At the 50 fps target a frame lasts about this long,
	/// so a step fires every one or two frames depending on the exact frame time.
	/// </summary>
	float timerDelay = 0.02f;

	int indexscroll = 10;

	/// <summary>
	/// One entry per upgrade icon. The Set…Upgrade methods turn on the first n entries for upgrade
	/// level n, so each list needs as many entries as that weapon's top level: 5 for shotgun, uzi
	/// and M16, 4 for the others.
	/// </summary>
	public List<GameObject> IgShotgun = new List<GameObject>();
	public List<GameObject> IgUzi = new List<GameObject>();
	public List<GameObject> IgM16 = new List<GameObject>();
	public List<GameObject> IgBoom = new List<GameObject>();
	public List<GameObject> IgFire = new List<GameObject>();
	public List<GameObject> IgTulanh = new List<GameObject>();
	/// <summary>
	/// Pool of floating price texts, filled from FlyTextButton in Start.
	/// </summary>
	public List<GameObject> SumFlyText = new List<GameObject>();
	/// <summary>
	/// All level buttons in level order. Child 0 marks the newest unlocked level, child 2 is hidden
	/// once a level is unlocked, and child 3 holds the number label.
	/// </summary>
	public List<GameObject> SumButtonLevel = new List<GameObject>();

	/// <summary>
	/// Scene name built by OpenLevel as "level" plus the number, and loaded later by FightOpend.
	/// </summary>
	string LevelOpend = string.Empty;

	bool loadScene = false;

	public List<GameObject> ParticalDomSang = new List<GameObject>();

	/// <summary>
	/// Object tagged "api", looked up in Start. When it is found, its billing component is handed
	/// the four purchase buttons, the purchase object and the text.
	/// </summary>
	public GameObject getApiObj;
	public Button btn1;
	public Button btn2;
	public Button btn3;
	public Button btn4;
	public Text TextObj;
	public GameObject ObjPurcher;

	/// <summary>
	/// Static, so it keeps its value across scene loads. Start reads it to choose the opening
	/// panel: 0 start, 1 level menu, 2 shop. Any other value leaves the panels as the scene has
	/// them.
	/// </summary>
	public static int indexChoosePanel;

	public GameObject WeaponsObj;
	public GameObject ExplosionObj;

	/// <summary>
	/// Each button state is a pair of objects, of which only one is meant to be shown. SetXanhXam
	/// and the MAX branches of the refreshers choose between them.
	/// </summary>
	public GameObject XanhWeapons;
	public GameObject XamWeapons;
	public GameObject XanhExplosion;
	public GameObject XamExplosion;

	public Text BigClipText;
	public Text BigClipCoin;
	public Text ShotUpgradeCoin;
	public GameObject XanhShotGunClip;
	public GameObject XamShotGunClip;
	public GameObject XanhShotGunUpgrade;
	public GameObject XamShotGunUpgrade;

	public Text uziAmmoText;
	public Text uziAmmoCoin;
	public Text uziUpgrade;
	public GameObject XanhUziAmmom;
	public GameObject XamUziAmmo;
	public GameObject XanhUziUpgrade;
	public GameObject XamUziUpgrade;
	public Text m16AmmoText;
	public Text m16AmmoCoin;
	public Text m16Upgrade;
	public GameObject XanhM16Ammom;
	public GameObject XamM16Ammo;
	public GameObject XanhM16Upgrade;
	public GameObject XamM16Upgrade;

	public Text boomAmmoText;
	public Text boomAmmoCoin;
	public Text boomUpgrade;
	public GameObject XanhBoomAmmom;
	public GameObject XamBoomAmmo;
	public GameObject XanhBoomUpgrade;
	public GameObject XamBoomUpgrade;
	public Text fireAmmoText;
	public Text fireAmmoCoin;
	public Text fireUpgrade;
	public GameObject XanhFireAmmom;
	public GameObject XamFireAmmo;
	public GameObject XanhFireUpgrade;
	public GameObject XamFireUpgrade;
	public Text tulanhAmmoText;
	public Text tulanhAmmoCoin;
	public Text tulanhUpgrade;
	public GameObject XanhTulanhAmmom;
	public GameObject XamTulanhAmmo;
	public GameObject XanhTulanhUpgrade;
	public GameObject XamTulanhUpgrade;

	public GameObject UziUnlocknow;
	public Text UziUnlocText;
	public GameObject M16Unlocknow;
	public Text M16UnlocText;
	public GameObject BoomUnlocknow;
	public Text BoomUnlocText;
	public GameObject FireUnlocknow;
	public Text FireUnlocText;
	public GameObject TulanhUnlocknow;
	public Text TulanhUnlocText;

	public Animator animCanvas;

	/// <summary>
	/// Next slot in SumFlyText to reuse. It wraps back to 0 after the last slot.
	/// </summary>
	int indexbuy = 0;

	public GameObject objIntro;

	/// <summary>
	/// Fires the canvas animation trigger for the purchase panel. Every shop method calls it when
	/// the balance is below the price.
	/// </summary>
	public void OpenIAP()
	{
		animCanvas.SetTrigger ("iap");
	}

	public void CloseIAP()
	{
		animCanvas.SetTrigger ("iapam");
	}

	/// <summary>
	/// A level opens when its number is at most "openlevel" + 1. For example, openlevel 4 lets
	/// levels 1 to 5 through. The music call runs before the check, so it also plays for a locked
	/// level. int.Parse throws if the label text is not a plain integer. The scene itself is loaded
	/// later by FightOpend.
	/// </summary>
	public void OpenLevel(Text textIndexLevel)
	{
		MusicManager.Instance.StartLevel ();

		level = textIndexLevel.text;

		if (PlayerPrefs.GetInt("openlevel") + 1 >= int.Parse (level)) {
			LevelOpend = "level" + level;
			animCanvas.SetTrigger ("fight");
		}
	}

	/// <summary>
	/// Loads the scene named by the last successful OpenLevel, so OpenLevel must have run first.
	/// </summary>
	public void FightOpend()
	{
		SceneManager.LoadScene(LevelOpend);
	}

	/// <summary>
	/// Stores the given string as the level and starts the level music. Unlike OpenLevel, it checks
	/// no unlock, sets no scene name and fires no animation trigger.
	/// </summary>
	public void OpenLevelIntro(string textIndexLevel)
	{
		MusicManager.Instance.StartLevel ();

		level = textIndexLevel;
	}

	/// <summary>
	/// Shows the start panel and hides the level menu, the shop and settings. Each SetActive call
	/// is made only when the state actually changes.
	/// </summary>
	public void StartGame()
	{
		if (StartGameObj.activeInHierarchy == false) {
			StartGameObj.SetActive (true);
		}
		if (MenuGameObj.activeInHierarchy == true) {
			MenuGameObj.SetActive (false);
		}
		if (ShopGameObj.activeInHierarchy == true) {
			ShopGameObj.SetActive (false);
		}
		if (SettingGameObj != null && SettingGameObj.activeInHierarchy == true) {
			SettingGameObj.SetActive (false);
		}
	}

	/// <summary>
	/// Shows the level menu and hides the others. The scroll view is repositioned only when the
	/// menu was inactive, so calling this while the menu is open keeps the player's scroll
	/// position.
	/// </summary>
	public void MenuGame()
	{
		if (StartGameObj.activeInHierarchy == true) {
			StartGameObj.SetActive (false);
		}
		if (MenuGameObj.activeInHierarchy == false) {
			MenuGameObj.SetActive (true);
			// Places the scroll view at 0.033 per unlocked level, plus 0.053 for levels 10 to 24,
			// or minus 0.053 for levels 6 to 9, because the first branch already takes 10 to 24.
			// For example, openlevel 12 gives 0.449, 7 gives 0.178 and 3 gives 0.099.
			if (PlayerPrefs.GetInt ("openlevel") >= 10 && PlayerPrefs.GetInt ("openlevel") < 25) {
				myScrollRect.horizontalNormalizedPosition = (0.033f * PlayerPrefs.GetInt("openlevel")) + 0.053f;
			} else if (PlayerPrefs.GetInt ("openlevel") > 5 && PlayerPrefs.GetInt ("openlevel") < 25) {
				myScrollRect.horizontalNormalizedPosition = (0.033f * PlayerPrefs.GetInt("openlevel")) - 0.053f;
			} else {
				myScrollRect.horizontalNormalizedPosition = (0.033f * PlayerPrefs.GetInt("openlevel"));
			}
		}
		if (ShopGameObj.activeInHierarchy == true) {
			ShopGameObj.SetActive (false);
		}
		if (SettingGameObj != null && SettingGameObj.activeInHierarchy == true) {
			SettingGameObj.SetActive (false);
		}
	}

	public void ShopGame()
	{
		if (StartGameObj.activeInHierarchy == true) {
			StartGameObj.SetActive (false);
		}
		if (MenuGameObj.activeInHierarchy == true) {
			MenuGameObj.SetActive (false);
		}
		if (ShopGameObj.activeInHierarchy == false) {
			ShopGameObj.SetActive (true);
		}
		if (SettingGameObj != null && SettingGameObj.activeInHierarchy == true) {
			SettingGameObj.SetActive (false);
		}
	}

	/// <summary>
	/// Opens settings on top of the current panel without hiding anything.
	/// </summary>
	public void SettingGame()
	{
		SettingGameObj.SetActive (true);
	}

	/// <summary>
	/// Targets the next stop above the current position after rounding it to two decimals. The
	/// stops are 0.09, 0.25, 0.5, 0.65, 0.85 and 1, so 0.30 targets 0.5. At 1 or beyond, the target
	/// stays at the current value, and Update clears the flag on its next frame without moving.
	/// </summary>
	public void UpMenu()
	{
		indexnext = Mathf.Round(myScrollRect.horizontalNormalizedPosition * 100) / 100;

		if (Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100 < 0.09) {
			indexnext = 0.09f;
		} else if (Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100 < 0.25) {
			indexnext = 0.25f;
		} else if (Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100 < 0.5) {
			indexnext = 0.5f;
		} else if (Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100 < 0.65f) {
			indexnext = 0.65f;
		} else if (Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100 < 0.85) {
			indexnext = 0.85f;
		} else if (Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100 < 1) {
			indexnext = 1;
		}

		isscroll = true;

	}

	/// <summary>
	/// Mirror of UpMenu using &lt;=, so a position sitting exactly on a stop goes to the previous
	/// one. For example, 0.50 targets 0.25, and anything up to 0.09 targets 0.
	/// </summary>
	public void DownMenu()
	{
		indexdown = Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100;

		if (Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100 <= 0.09f) {
			indexdown = 0;
		} else if (Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100 <= 0.25) {
			indexdown = 0.09f;
		} else if (Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100 <= 0.5) {
			indexdown = 0.25f;
		} else if (Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100 <= 0.65) {
			indexdown = 0.5f;
		} else if (Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100 <= 0.85f) {
			indexdown = 0.65f;
		} else if (Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100 <= 1) {
			indexdown = 0.85f;
		}

		isscrolldown = true;
	}

	/// <summary>
	/// Same scheme as UpMenu with coarser stops at 0.34, 0.73 and 1. For example, 0.40 targets
	/// 0.73.
	/// </summary>
	public void UpFasterMenu()
	{
		indexnextupfaster = Mathf.Round(myScrollRect.horizontalNormalizedPosition * 100) / 100;

		if (Mathf.Round(myScrollRect.horizontalNormalizedPosition * 100) / 100 < 0.34f)
		{
			indexnextupfaster = 0.34f;
		}

		else if (Mathf.Round(myScrollRect.horizontalNormalizedPosition * 100) / 100 < 0.73f)
		{
			indexnextupfaster = 0.73f;
		}

		else if (Mathf.Round(myScrollRect.horizontalNormalizedPosition * 100) / 100 < 1)
		{
			indexnextupfaster = 1;

		}

		isscrollupfaster = true;

	}

	/// <summary>
	/// Same scheme as DownMenu with the coarse stops. For example, 0.73 targets 0.34, and anything
	/// up to 0.34 targets 0.
	/// </summary>
	public void DownFasterMenu()
	{
		indexdownfaster = Mathf.Round(myScrollRect.horizontalNormalizedPosition * 100) / 100;

		if (Mathf.Round(myScrollRect.horizontalNormalizedPosition * 100) / 100 <= 0.34f)
		{
			indexdownfaster = 0;
		}
		else if (Mathf.Round(myScrollRect.horizontalNormalizedPosition * 100) / 100 <= 0.73f)
		{
			indexdownfaster = 0.34f;
		}
		else if (Mathf.Round(myScrollRect.horizontalNormalizedPosition * 100) / 100 <= 1)
		{
			indexdownfaster = 0.73f;
		}

		isscrolldownfaster = true;
	}

	/// <summary>
	/// Runs the loading-text pulse and the four scroll animations. Each scroll block compares the
	/// rounded position with its own target.
	/// </summary>
	void Update()
	{
		if (loadScene)
		{
			// Mathf.PingPong(Time.time, 1) moves the alpha from 0 to 1 and back over a two-second
			// cycle, keeping the label's RGB.
			loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b, Mathf.PingPong(Time.time, 1));
		}

		// The position is rounded to two decimals after every step, so it lands exactly on stop
		// values such as 0.50 rather than drifting past them. For example, moving from 0.30 to 0.5
		// takes 20 steps of 0.01.
		if (Mathf.Round(myScrollRect.horizontalNormalizedPosition * 100) / 100 < indexnext && isscroll)
		{
			timer += Time.deltaTime;

			if (timer > timerDelay) {
				timer = 0f;
				myScrollRect.horizontalNormalizedPosition = Mathf.Round ((myScrollRect.horizontalNormalizedPosition + 0.01f) * 100) / 100;
			}

			if (Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100 > 1 || indexnext > 1) {
				isscroll = false;
			}
		} else if (isscroll == true) {
			// Reached when the target is met or passed, which ends this animation.
			isscroll = false;
		}

		// Downward counterpart: subtracts 0.01 per step until the rounded position is no longer
		// above indexdown.
		if (Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100 > indexdown && isscrolldown) {
			timer += Time.deltaTime;

			if (timer > timerDelay) {
				timer = 0f;
				myScrollRect.horizontalNormalizedPosition = Mathf.Round ((myScrollRect.horizontalNormalizedPosition - 0.01f) * 100) / 100;
			}

			if (Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100 < 0 || indexdown < 0) {
				isscrolldown = false;
			}
		} else if (isscrolldown == true) {
			isscrolldown = false;
		}

		// Same downward stepping toward the coarse target set by DownFasterMenu.
		if (Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100 > indexdownfaster && isscrolldownfaster) {
			timer += Time.deltaTime;

			if (timer > timerDelay) {
				timer = 0f;
				myScrollRect.horizontalNormalizedPosition = Mathf.Round ((myScrollRect.horizontalNormalizedPosition - 0.01f) * 100) / 100;
			}

			if (Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100 < 0 || indexdownfaster < 0) {
				isscrolldownfaster = false;
			}
		} else if (isscrolldownfaster == true) {
			isscrolldownfaster = false;
		}

		// Same upward stepping toward the coarse target set by UpFasterMenu. The else branch
		// clears the flag once the target is reached.
		if (Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100 < indexnextupfaster && isscrollupfaster) {
			timer += Time.deltaTime;

			if (timer > timerDelay) {
				timer = 0f;
				myScrollRect.horizontalNormalizedPosition = Mathf.Round ((myScrollRect.horizontalNormalizedPosition + 0.01f) * 100) / 100;
			}

			if (Mathf.Round (myScrollRect.horizontalNormalizedPosition * 100) / 100 > 1 || indexnextupfaster > 1) {
				isscrolldownfaster = false;
			}
		} else if (isscrollupfaster == true) {
			isscrollupfaster = false;
		}
	}

	void Awake(){
		// Caps the frame rate, which also sets how often Update can advance the scroll steps.
		Application.targetFrameRate = 50;
	}

	void Start(){
		Instance = this;

		// FindGameObjectWithTag throws when the tag is not defined in the project. Catching the
		// exception leaves getApiObj null, and billing setup is skipped.
		try{
			getApiObj = GameObject.FindGameObjectWithTag("api");
		}
		catch{
		}

		if (getApiObj != null) {
			getApiObj.GetComponent<GameBillingManagerExample> ().SetBtn(btn1, btn2, btn3, btn4, ObjPurcher, TextObj);
		}

		// First run: create the balance key so later reads and writes find it present.
		if (!PlayerPrefs.HasKey ("coinsum")) {
			PlayerPrefs.SetInt ("coinsum", 0);
			PlayerPrefs.Save ();
		}

		MusicManager.Instance.SetStartSettingSound ();
		// Replaces the inspector value before the panel methods below run, because they hide this
		// object. They null-check it, so a missing settings canvas is tolerated.
		SettingGameObj = MusicManager.Instance.canvasSetting;

		if (indexChoosePanel == 0) {
			StartGame ();
		} else if (indexChoosePanel == 1) {
			MenuGame ();
		} else if (indexChoosePanel == 2) {
			ShopGame ();
		}

		if (!PlayerPrefs.HasKey ("openlevel")) {
			PlayerPrefs.SetInt ("openlevel", 0);
			PlayerPrefs.Save ();
		}

		// Gathers every level button in container order. The position of a button in
		// SumButtonLevel decides its level number below.
		for (int i = 0; i < TrasIGLevel1.childCount; i++) {
			SumButtonLevel.Add (TrasIGLevel1.GetChild(i).gameObject);
		}
		for (int i = 0; i < TrasIGLevel2.childCount; i++) {
			SumButtonLevel.Add (TrasIGLevel2.GetChild(i).gameObject);
		}
		for (int i = 0; i < TrasIGLevel3.childCount; i++) {
			SumButtonLevel.Add (TrasIGLevel3.GetChild(i).gameObject);
		}
		for (int i = 0; i < TrasIGLevel4.childCount; i++) {
			SumButtonLevel.Add (TrasIGLevel4.GetChild(i).gameObject);
		}
		for (int i = 0; i < TrasIGLevel5.childCount; i++) {
			SumButtonLevel.Add (TrasIGLevel5.GetChild(i).gameObject);
		}

		for (int i = 0; i < SumButtonLevel.Count; i++) {
			// Child 3 of each button gets its 1-based level number. OpenLevel later parses this
			// text.
			SumButtonLevel[i].transform.GetChild (3).gameObject.GetComponent<Text> ().text = (i + 1).ToString();
		}

		// Below 30, buttons 0 to openlevel lose their child 2, and the button at index openlevel
		// gets child 0 turned on. This needs more than openlevel buttons in the list. At 30 or
		// more, every button loses child 2 and none is highlighted.
		if (PlayerPrefs.GetInt ("openlevel") < 30) {
			for (int i = 0; i < PlayerPrefs.GetInt ("openlevel") + 1; i++) {
				SumButtonLevel[i].gameObject.transform.GetChild (2).gameObject.SetActive (false);
			}
			SumButtonLevel [PlayerPrefs.GetInt ("openlevel")].gameObject.transform.GetChild (0).gameObject.SetActive (true);
		} else if (PlayerPrefs.GetInt ("openlevel") >= 30) {
			for (int i = 0; i < SumButtonLevel.Count; i++) {
				SumButtonLevel[i].gameObject.transform.GetChild (2).gameObject.SetActive (false);
			}
		}

		for (int i = 0; i < FlyTextButton.childCount; i++) {
			SumFlyText.Add (FlyTextButton.GetChild(i).gameObject);
		}

		// Starts at 1 so each container's child 0 is never treated as an upgrade icon.
		for (int i = 1; i < TrasIGShotgun.childCount; i++) {
			IgShotgun.Add (TrasIGShotgun.GetChild(i).gameObject);
		}
		for (int i = 1; i < TrasIgUzi.childCount; i++) {
			IgUzi.Add (TrasIgUzi.GetChild(i).gameObject);
		}
		for (int i = 1; i < TrasIgM16.childCount; i++) {
			IgM16.Add (TrasIgM16.GetChild(i).gameObject);
		}
		for (int i = 1; i < TrasIgBoom.childCount; i++) {
			IgBoom.Add (TrasIgBoom.GetChild(i).gameObject);
		}
		for (int i = 1; i < TrasIgFire.childCount; i++) {
			IgFire.Add (TrasIgFire.GetChild(i).gameObject);
		}
		for (int i = 1; i < TrasIgTulanh.childCount; i++) {
			IgTulanh.Add (TrasIgTulanh.GetChild(i).gameObject);
		}

		if (!PlayerPrefs.HasKey ("countbigclip")) {
			PlayerPrefs.SetInt ("countbigclip", 0);
			PlayerPrefs.Save ();
		}

		if (!PlayerPrefs.HasKey ("uziunlock")) {
			PlayerPrefs.SetInt ("uziunlock", 0);
			PlayerPrefs.Save ();
		}
		// The unlock overlay is hidden when either the shop flag or the other key for that weapon
		// equals 1.
		if (PlayerPrefs.GetInt ("uziunlock") == 1 || PlayerPrefs.GetInt ("gun2") == 1) {
			UziUnlocknow.SetActive (false);
		}
		if (!PlayerPrefs.HasKey ("m16unlock")) {
			PlayerPrefs.SetInt ("m16unlock", 0);
			PlayerPrefs.Save ();
		}
		if (PlayerPrefs.GetInt ("m16unlock") == 1 || PlayerPrefs.GetInt ("gun3") == 1) {
			M16Unlocknow.SetActive (false);
		}
		if (!PlayerPrefs.HasKey ("boomunlock")) {
			PlayerPrefs.SetInt ("boomunlock", 0);
			PlayerPrefs.Save ();
		}
		if (PlayerPrefs.GetInt ("boomunlock") == 1 || PlayerPrefs.GetInt ("boom") == 1) {
			BoomUnlocknow.SetActive (false);
		}
		if (!PlayerPrefs.HasKey ("fireunlock")) {
			PlayerPrefs.SetInt ("fireunlock", 0);
			PlayerPrefs.Save ();
		}
		if (PlayerPrefs.GetInt ("fireunlock") == 1 || PlayerPrefs.GetInt ("fire") == 1) {
			FireUnlocknow.SetActive (false);
		}
		if (!PlayerPrefs.HasKey ("tulanhunlock")) {
			PlayerPrefs.SetInt ("tulanhunlock", 0);
			PlayerPrefs.Save ();
		}
		if (PlayerPrefs.GetInt ("tulanhunlock") == 1 || PlayerPrefs.GetInt ("tulanh") == 1) {
			TulanhUnlocknow.SetActive (false);
		}
		if (!PlayerPrefs.HasKey ("countgun2")) {
			PlayerPrefs.SetInt ("countgun2", 0);
			PlayerPrefs.Save ();
		}
		if (!PlayerPrefs.HasKey ("countgun3")) {
			PlayerPrefs.SetInt ("countgun3", 0);
			PlayerPrefs.Save ();
		}
		if (!PlayerPrefs.HasKey ("countfire")) {
			PlayerPrefs.SetInt ("countfire", 0);
			PlayerPrefs.Save ();
		}
		if (!PlayerPrefs.HasKey ("countboom")) {
			PlayerPrefs.SetInt ("countboom", 0);
			PlayerPrefs.Save ();
		}
		if (!PlayerPrefs.HasKey ("counttulanh")) {
			PlayerPrefs.SetInt ("counttulanh", 0);
			PlayerPrefs.Save ();
		}

		// PlayerPrefs.GetInt returns 0 for a missing key. That lets this refresh read the upgrade
		// levels as 0 even though their keys are created only below.
		SetCoinSum ();

		if (!PlayerPrefs.HasKey ("upgradeshotgun")) {
			PlayerPrefs.SetInt ("upgradeshotgun", 0);
			PlayerPrefs.Save ();
		}

		if (!PlayerPrefs.HasKey ("upgradeuzi")) {
			PlayerPrefs.SetInt ("upgradeuzi", 0);
			PlayerPrefs.Save ();
		}

		if (!PlayerPrefs.HasKey ("upgradem16")) {
			PlayerPrefs.SetInt ("upgradem16", 0);
			PlayerPrefs.Save ();
		}

		if (!PlayerPrefs.HasKey ("upgradeboom")) {
			PlayerPrefs.SetInt ("upgradeboom", 0);
			PlayerPrefs.Save ();
		}

		if (!PlayerPrefs.HasKey ("upgradefire")) {
			PlayerPrefs.SetInt ("upgradefire", 0);
			PlayerPrefs.Save ();
		}

		if (!PlayerPrefs.HasKey ("upgradetulanh")) {
			PlayerPrefs.SetInt ("upgradetulanh", 0);
			PlayerPrefs.Save ();
		}

		// Opens the weapons tab only if it is not already active, refreshing the labels again.
		StoreWeapons ();
	}

	/// <summary>
	/// Redraws the balance and then every ammo and upgrade label together with its affordable look.
	/// Every purchase calls it after changing "coinsum".
	/// </summary>
	public void SetCoinSum() {
		// Unity's object-to-bool test, which is false when the label is unassigned or destroyed.
		if (CoinSum) {
			CoinSum.text = PlayerPrefs.GetInt("coinsum").ToString();
			CoinSumMenu.text = PlayerPrefs.GetInt("coinsum").ToString();
		}

		SetMaxBigClip ();
		ShotgunUpgrade ();

		SetUziAmmo ();
		SetUziUpgrade ();

		SetM16Ammo ();
		SetM16Upgrade ();

		SetBoomAmmo ();
		SetBoomUpgrade ();

		SetFireAmmo ();
		SetFireUpgrade ();

		SetTulanhAmmo ();
		SetTulanhUpgrade ();
	}

	/// <summary>
	/// Tab switch to weapons. It runs only when that tab is hidden, refreshes the labels and flips
	/// both tab button pairs.
	/// </summary>
	public void StoreWeapons() {
		if (WeaponsObj.activeInHierarchy == false) {
			WeaponsObj.SetActive (true);
			ExplosionObj.SetActive (false);

			SetCoinSum ();

			XanhWeapons.SetActive (true);
			XamWeapons.SetActive (false);

			XanhExplosion.SetActive (false);
			XamExplosion.SetActive (true);
		}
	}

	/// <summary>
	/// Tab switch to explosives, the mirror of StoreWeapons.
	/// </summary>
	public void StoreExplosion() {
		if (ExplosionObj.activeInHierarchy == false) {
			WeaponsObj.SetActive (false);
			ExplosionObj.SetActive (true);

			SetCoinSum ();

			XanhWeapons.SetActive (false);
			XamWeapons.SetActive (true);
			XanhExplosion.SetActive (true);
			XamExplosion.SetActive (false);
		}
	}

	/// <summary>
	/// At most 6 clip purchases. The price is read back from the label that SetMaxBigClip wrote.
	/// The &lt; 6 guard keeps int.Parse away from the "MAX" text shown at 6.
	/// </summary>
	public void BigClip() {
		if (PlayerPrefs.GetInt ("countbigclip") < 6) {
			if (PlayerPrefs.GetInt ("coinsum") >= int.Parse(BigClipCoin.text.ToString())) {
				// The floating text shows the price before the deduction, which reads the same
				// label.
				FlyText (BigClipCoin);
				PlayerPrefs.SetInt ("coinsum", PlayerPrefs.GetInt ("coinsum") - int.Parse(BigClipCoin.text.ToString()));

				PlayerPrefs.SetInt ("countbigclip", PlayerPrefs.GetInt ("countbigclip") + 1);
				PlayerPrefs.Save ();

				SetMaxBigClip();
				SetCoinSum ();
			} else {
				OpenIAP ();
			}
		}
	}

	/// <summary>
	/// Shotgun upgrade purchase, capped at level 5. It follows the same check, deduct, increment
	/// and save sequence as BigClip.
	/// </summary>
	public void UpgradeDame() {
		if (PlayerPrefs.GetInt ("upgradeshotgun") < 5) {
			if (PlayerPrefs.GetInt ("coinsum") >= int.Parse(ShotUpgradeCoin.text.ToString())) {
				FlyText (ShotUpgradeCoin);
				PlayerPrefs.SetInt ("coinsum", PlayerPrefs.GetInt ("coinsum") - int.Parse(ShotUpgradeCoin.text.ToString()));

				PlayerPrefs.SetInt ("upgradeshotgun", PlayerPrefs.GetInt ("upgradeshotgun") + 1);
				PlayerPrefs.Save ();

				ShotgunUpgrade();
				SetCoinSum ();
			} else {
				OpenIAP ();
			}
		}
	}

	/// <summary>
	/// Uses strict comparisons, so a balance equal to the price leaves both objects as they are.
	/// For example, with a balance of 1000, a price of 800 shows Xanh and a price of 1200 shows
	/// Xam.
	/// </summary>
	public void SetXanhXam(int coinbutton, GameObject Xanh, GameObject Xam) {
		if (coinbutton < PlayerPrefs.GetInt ("coinsum")) {

			if (Xanh.activeInHierarchy == false) {
				Xanh.SetActive (true);
			}
			if (Xam.activeInHierarchy == true) {
				Xam.SetActive (false);
			}
		}
		if (coinbutton > PlayerPrefs.GetInt ("coinsum")) {
			if (Xanh.activeInHierarchy == true) {
				Xanh.SetActive (false);
			}
			if (Xam.activeInHierarchy == false) {
				Xam.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Maps the purchase count to the next price and the displayed clip size, which is count + 6
	/// for counts 1 to 6. At count 0 both labels keep the text set in the scene, and that text
	/// becomes the first price.
	/// </summary>
	void SetMaxBigClip () {
		if (PlayerPrefs.GetInt ("countbigclip") == 1) {

			BigClipCoin.text = "800";
			BigClipText.text = "7";

		} else if (PlayerPrefs.GetInt ("countbigclip") == 2) {

			BigClipCoin.text = "1000";
			BigClipText.text = "8";

		} else if (PlayerPrefs.GetInt ("countbigclip") == 3) {

			BigClipCoin.text = "1000";
			BigClipText.text = "9";

		} else if (PlayerPrefs.GetInt ("countbigclip") == 4) {

			BigClipCoin.text = "2000";
			BigClipText.text = "10";

		} else if (PlayerPrefs.GetInt ("countbigclip") == 5) {

			BigClipCoin.text = "3000";
			BigClipText.text = "11";

		} else if (PlayerPrefs.GetInt ("countbigclip") == 6) {

			BigClipCoin.text = "MAX";
			BigClipText.text = "12";

		}

		if (PlayerPrefs.GetInt ("countbigclip") < 6) {
			SetXanhXam (int.Parse (BigClipCoin.text.ToString ()), XanhShotGunClip, XamShotGunClip);
		} else {
			if (XamShotGunClip.activeInHierarchy == false) {
				XanhShotGunClip.gameObject.SetActive (false);
				XamShotGunClip.gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Upgrade level n turns on the first n icons and shows the next price: 1200, 3000, 6000,
	/// 10000, then "MAX" at 5. Icons are only ever turned on here. At level 0 the price label keeps
	/// its scene text.
	/// </summary>
	void ShotgunUpgrade () {
		if (PlayerPrefs.GetInt ("upgradeshotgun") == 1) {

			ShotUpgradeCoin.text = "1200";

			if (IgShotgun [0].activeInHierarchy == false) {
				IgShotgun [0].gameObject.SetActive (true);
			}

		} else if (PlayerPrefs.GetInt ("upgradeshotgun") == 2) {

			ShotUpgradeCoin.text = "3000";

			for (int i = 0; i < 2; i++) {
				if (IgShotgun [i].activeInHierarchy == false) {
					IgShotgun [i].gameObject.SetActive (true);
				}
			}

		} else if (PlayerPrefs.GetInt ("upgradeshotgun") == 3) {

			ShotUpgradeCoin.text = "6000";

			for (int i = 0; i < 3; i++) {
				if (IgShotgun [i].activeInHierarchy == false) {
					IgShotgun [i].gameObject.SetActive (true);
				}
			}

		} else if (PlayerPrefs.GetInt ("upgradeshotgun") == 4) {

			ShotUpgradeCoin.text = "10000";

			for (int i = 0; i < 4; i++) {
				if (IgShotgun [i].activeInHierarchy == false) {
					IgShotgun [i].gameObject.SetActive (true);
				}
			}

		} else if (PlayerPrefs.GetInt ("upgradeshotgun") == 5) {

			ShotUpgradeCoin.text = "MAX";

			for (int i = 0; i < 5; i++) {
				if (IgShotgun [i].activeInHierarchy == false) {
					IgShotgun [i].gameObject.SetActive (true);
				}
			}

		}

		if (PlayerPrefs.GetInt ("upgradeshotgun") < 5) {
			SetXanhXam (int.Parse (ShotUpgradeCoin.text.ToString ()), XanhShotGunUpgrade, XamShotGunUpgrade);
		} else {
			if (XamShotGunUpgrade.activeInHierarchy == false) {
				XanhShotGunUpgrade.gameObject.SetActive (false);
				XamShotGunUpgrade.gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Adds 32 rounds per purchase while the total stays within 480. For example, 448 becomes 480,
	/// but 449 is refused because 481 would exceed the cap.
	/// </summary>
	public void BuyAmmoUzi() {
		if (PlayerPrefs.GetInt ("countgun2") <= 480 && PlayerPrefs.GetInt ("countgun2") + 32 <= 480) {
			if (PlayerPrefs.GetInt ("coinsum") >= int.Parse(uziAmmoCoin.text.ToString())) {
				FlyText (uziAmmoCoin);
				PlayerPrefs.SetInt ("coinsum", PlayerPrefs.GetInt ("coinsum") - int.Parse(uziAmmoCoin.text.ToString()));

				PlayerPrefs.SetInt ("countgun2", PlayerPrefs.GetInt ("countgun2") + 32);
				PlayerPrefs.Save ();

				SetUziAmmo();
				SetCoinSum ();
			} else {
				OpenIAP ();
			}
		}
	}

	/// <summary>
	/// Shows the stored round count and recolors the buy button. This class only reads the price
	/// label, so the ammo price is whatever the scene sets.
	/// </summary>
	void SetUziAmmo () {
		uziAmmoText.text = PlayerPrefs.GetInt ("countgun2").ToString ();
		SetXanhXam (int.Parse (uziAmmoCoin.text.ToString ()), XanhUziAmmom, XamUziAmmo);
	}

	/// <summary>
	/// Uzi upgrade purchase, capped at level 5, with the same flow as the shotgun upgrade.
	/// </summary>
	public void UziUpgrade() {
		if (PlayerPrefs.GetInt ("upgradeuzi") < 5) {
			if (PlayerPrefs.GetInt ("coinsum") >= int.Parse(uziUpgrade.text.ToString())) {
				FlyText (uziUpgrade);
				PlayerPrefs.SetInt ("coinsum", PlayerPrefs.GetInt ("coinsum") - int.Parse(uziUpgrade.text.ToString()));

				PlayerPrefs.SetInt ("upgradeuzi", PlayerPrefs.GetInt ("upgradeuzi") + 1);
				PlayerPrefs.Save ();

				SetUziUpgrade();
				SetCoinSum ();
			} else {
				OpenIAP ();
			}
		}
	}

	/// <summary>
	/// Upgrade prices by level: 5000, 10000, 15000, 18000, then "MAX" at 5. Icons light up in the
	/// same way as for the shotgun.
	/// </summary>
	void SetUziUpgrade () {
		if (PlayerPrefs.GetInt ("upgradeuzi") == 1) {

			uziUpgrade.text = "5000";

			if (IgUzi [0].activeInHierarchy == false) {
				IgUzi [0].gameObject.SetActive (true);
			}

		} else if (PlayerPrefs.GetInt ("upgradeuzi") == 2) {

			uziUpgrade.text = "10000";

			for (int i = 0; i < 2; i++) {
				if (IgUzi [i].activeInHierarchy == false) {
					IgUzi [i].gameObject.SetActive (true);
				}
			}

		} else if (PlayerPrefs.GetInt ("upgradeuzi") == 3) {

			uziUpgrade.text = "15000";

			for (int i = 0; i < 3; i++) {
				if (IgUzi [i].activeInHierarchy == false) {
					IgUzi [i].gameObject.SetActive (true);
				}
			}

		} else if (PlayerPrefs.GetInt ("upgradeuzi") == 4) {

			uziUpgrade.text = "18000";

			for (int i = 0; i < 4; i++) {
				if (IgUzi [i].activeInHierarchy == false) {
					IgUzi [i].gameObject.SetActive (true);
				}
			}

		} else if (PlayerPrefs.GetInt ("upgradeuzi") == 5) {

			uziUpgrade.text = "MAX";

			for (int i = 0; i < 5; i++) {
				if (IgUzi [i].activeInHierarchy == false) {
					IgUzi [i].gameObject.SetActive (true);
				}
			}

		}

		if (PlayerPrefs.GetInt ("upgradeuzi") < 5) {
			SetXanhXam (int.Parse (uziUpgrade.text.ToString ()), XanhUziUpgrade, XamUziUpgrade);
		} else {
			if (XamUziUpgrade.activeInHierarchy == false) {
				XanhUziUpgrade.gameObject.SetActive (false);
				XamUziUpgrade.gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Adds 28 rounds per purchase within a cap of 420. For example, 392 becomes 420, and 393 is
	/// refused.
	/// </summary>
	public void BuyAmmoM16() {
		if (PlayerPrefs.GetInt ("countgun3") <= 420 && PlayerPrefs.GetInt ("countgun3") + 28 <= 420) {
			if (PlayerPrefs.GetInt ("coinsum") >= int.Parse(m16AmmoCoin.text.ToString())) {
				FlyText (m16AmmoCoin);
				PlayerPrefs.SetInt ("coinsum", PlayerPrefs.GetInt ("coinsum") - int.Parse(m16AmmoCoin.text.ToString()));

				PlayerPrefs.SetInt ("countgun3", PlayerPrefs.GetInt ("countgun3") + 28);
				PlayerPrefs.Save ();

				SetM16Ammo();
				SetCoinSum ();
			} else {
				OpenIAP ();
			}
		}
	}

	/// <summary>
	/// Shows the M16 round count and recolors its buy button against the unchanged price label.
	/// </summary>
	void SetM16Ammo () {
		m16AmmoText.text = PlayerPrefs.GetInt ("countgun3").ToString ();
		SetXanhXam (int.Parse (m16AmmoCoin.text.ToString ()), XanhM16Ammom, XamM16Ammo);
	}

	/// <summary>
	/// M16 upgrade purchase, capped at level 5.
	/// </summary>
	public void M16Upgrade() {
		if (PlayerPrefs.GetInt ("upgradem16") < 5) {
			if (PlayerPrefs.GetInt ("coinsum") >= int.Parse(m16Upgrade.text.ToString())) {
				FlyText (m16Upgrade);
				PlayerPrefs.SetInt ("coinsum", PlayerPrefs.GetInt ("coinsum") - int.Parse(m16Upgrade.text.ToString()));

				PlayerPrefs.SetInt ("upgradem16", PlayerPrefs.GetInt ("upgradem16") + 1);
				PlayerPrefs.Save ();

				SetM16Upgrade();
				SetCoinSum ();
			} else {
				OpenIAP ();
			}
		}
	}

	/// <summary>
	/// Upgrade prices by level: 5500, 11000, 15500, 18500, then "MAX" at 5.
	/// </summary>
	void SetM16Upgrade () {
		if (PlayerPrefs.GetInt ("upgradem16") == 1) {

			m16Upgrade.text = "5500";

			if (IgM16 [0].activeInHierarchy == false) {
				IgM16 [0].gameObject.SetActive (true);
			}

		} else if (PlayerPrefs.GetInt ("upgradem16") == 2) {

			m16Upgrade.text = "11000";

			for (int i = 0; i < 2; i++) {
				if (IgM16 [i].activeInHierarchy == false) {
					IgM16 [i].gameObject.SetActive (true);
				}
			}

		} else if (PlayerPrefs.GetInt ("upgradem16") == 3) {

			m16Upgrade.text = "15500";

			for (int i = 0; i < 3; i++) {
				if (IgM16 [i].activeInHierarchy == false) {
					IgM16 [i].gameObject.SetActive (true);
				}
			}

		} else if (PlayerPrefs.GetInt ("upgradem16") == 4) {

			m16Upgrade.text = "18500";

			for (int i = 0; i < 4; i++) {
				if (IgM16 [i].activeInHierarchy == false) {
					IgM16 [i].gameObject.SetActive (true);
				}
			}

		} else if (PlayerPrefs.GetInt ("upgradem16") == 5) {

			m16Upgrade.text = "MAX";

			for (int i = 0; i < 5; i++) {
				if (IgM16 [i].activeInHierarchy == false) {
					IgM16 [i].gameObject.SetActive (true);
				}
			}

		}

		if (PlayerPrefs.GetInt ("upgradem16") < 5) {
			SetXanhXam (int.Parse (m16Upgrade.text.ToString ()), XanhM16Upgrade, XamM16Upgrade);
		} else {
			if (XamM16Upgrade.activeInHierarchy == false) {
				XanhM16Upgrade.gameObject.SetActive (false);
				XamM16Upgrade.gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// One charge per purchase while fewer than 20 are held, so the count tops out at 20.
	/// </summary>
	public void BuyAmmoBoom() {
		if (PlayerPrefs.GetInt ("countboom") < 20) {
			if (PlayerPrefs.GetInt ("coinsum") >= int.Parse(boomAmmoCoin.text.ToString())) {
				FlyText (boomAmmoCoin);
				PlayerPrefs.SetInt ("coinsum", PlayerPrefs.GetInt ("coinsum") - int.Parse(boomAmmoCoin.text.ToString()));

				PlayerPrefs.SetInt ("countboom", PlayerPrefs.GetInt ("countboom") + 1);
				PlayerPrefs.Save ();

				SetBoomAmmo();
				SetCoinSum ();
			} else {
				OpenIAP ();
			}
		}
	}

	/// <summary>
	/// Shows the charge count and recolors the buy button against the price label.
	/// </summary>
	void SetBoomAmmo () {
		boomAmmoText.text = PlayerPrefs.GetInt ("countboom").ToString ();
		SetXanhXam (int.Parse (boomAmmoCoin.text.ToString ()), XanhBoomAmmom, XamBoomAmmo);
	}

	/// <summary>
	/// Capped at level 4, so the boom lists need only four icons.
	/// </summary>
	public void BoomUpgrade() {
		if (PlayerPrefs.GetInt ("upgradeboom") < 4) {
			if (PlayerPrefs.GetInt ("coinsum") >= int.Parse(boomUpgrade.text.ToString())) {
				FlyText (boomUpgrade);
				PlayerPrefs.SetInt ("coinsum", PlayerPrefs.GetInt ("coinsum") - int.Parse(boomUpgrade.text.ToString()));

				PlayerPrefs.SetInt ("upgradeboom", PlayerPrefs.GetInt ("upgradeboom") + 1);
				PlayerPrefs.Save ();

				SetBoomUpgrade();
				SetCoinSum ();
			} else {
				OpenIAP ();
			}
		}
	}

	/// <summary>
	/// Upgrade prices by level: 1500, 4500, 5500, then "MAX" at 4.
	/// </summary>
	void SetBoomUpgrade () {
		if (PlayerPrefs.GetInt ("upgradeboom") == 1) {

			boomUpgrade.text = "1500";

			if (IgBoom [0].activeInHierarchy == false) {
				IgBoom [0].gameObject.SetActive (true);
			}

		} else if (PlayerPrefs.GetInt ("upgradeboom") == 2) {

			boomUpgrade.text = "4500";

			for (int i = 0; i < 2; i++) {
				if (IgBoom [i].activeInHierarchy == false) {
					IgBoom [i].gameObject.SetActive (true);
				}
			}

		} else if (PlayerPrefs.GetInt ("upgradeboom") == 3) {

			boomUpgrade.text = "5500";

			for (int i = 0; i < 3; i++) {
				if (IgBoom [i].activeInHierarchy == false) {
					IgBoom [i].gameObject.SetActive (true);
				}
			}

		} else if (PlayerPrefs.GetInt ("upgradeboom") == 4) {

			boomUpgrade.text = "MAX";

			for (int i = 0; i < 4; i++) {
				if (IgBoom [i].activeInHierarchy == false) {
					IgBoom [i].gameObject.SetActive (true);
				}
			}

		}

		if (PlayerPrefs.GetInt ("upgradeboom") < 4) {
			SetXanhXam (int.Parse (boomUpgrade.text.ToString ()), XanhBoomUpgrade, XamBoomUpgrade);
		} else {
			if (XamBoomUpgrade.activeInHierarchy == false) {
				XanhBoomUpgrade.gameObject.SetActive (false);
				XamBoomUpgrade.gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// One charge per purchase while fewer than 20 are held.
	/// </summary>
	public void BuyAmmoFire() {
		if (PlayerPrefs.GetInt ("countfire") < 20) {
			if (PlayerPrefs.GetInt ("coinsum") >= int.Parse(fireAmmoCoin.text.ToString())) {
				FlyText (fireAmmoCoin);
				PlayerPrefs.SetInt ("coinsum", PlayerPrefs.GetInt ("coinsum") - int.Parse(fireAmmoCoin.text.ToString()));

				PlayerPrefs.SetInt ("countfire", PlayerPrefs.GetInt ("countfire") + 1);
				PlayerPrefs.Save ();

				SetFireAmmo();
				SetCoinSum ();
			} else {
				OpenIAP ();
			}
		}
	}

	/// <summary>
	/// Shows the count and recolors the button, as the other ammo refreshers do.
	/// </summary>
	void SetFireAmmo () {
		fireAmmoText.text = PlayerPrefs.GetInt ("countfire").ToString ();
		SetXanhXam (int.Parse (fireAmmoCoin.text.ToString ()), XanhFireAmmom, XamFireAmmo);
	}

	/// <summary>
	/// Capped at level 4, like the boom upgrade.
	/// </summary>
	public void FireUpgrade() {
		if (PlayerPrefs.GetInt ("upgradefire") < 4) {
			if (PlayerPrefs.GetInt ("coinsum") >= int.Parse(fireUpgrade.text.ToString())) {
				FlyText (fireUpgrade);
				PlayerPrefs.SetInt ("coinsum", PlayerPrefs.GetInt ("coinsum") - int.Parse(fireUpgrade.text.ToString()));

				PlayerPrefs.SetInt ("upgradefire", PlayerPrefs.GetInt ("upgradefire") + 1);
				PlayerPrefs.Save ();

				SetFireUpgrade();
				SetCoinSum ();
			} else {
				OpenIAP ();
			}
		}
	}

	/// <summary>
	/// Upgrade prices by level: 2000, 5000, 6000, then "MAX" at 4.
	/// </summary>
	void SetFireUpgrade () {
		if (PlayerPrefs.GetInt ("upgradefire") == 1) {

			fireUpgrade.text = "2000";

			if (IgFire [0].activeInHierarchy == false) {
				IgFire [0].gameObject.SetActive (true);
			}

		} else if (PlayerPrefs.GetInt ("upgradefire") == 2) {

			fireUpgrade.text = "5000";

			for (int i = 0; i < 2; i++) {
				if (IgFire [i].activeInHierarchy == false) {
					IgFire [i].gameObject.SetActive (true);
				}
			}

		} else if (PlayerPrefs.GetInt ("upgradefire") == 3) {

			fireUpgrade.text = "6000";

			for (int i = 0; i < 3; i++) {
				if (IgFire [i].activeInHierarchy == false) {
					IgFire [i].gameObject.SetActive (true);
				}
			}

		} else if (PlayerPrefs.GetInt ("upgradefire") == 4) {

			fireUpgrade.text = "MAX";

			for (int i = 0; i < 4; i++) {
				if (IgFire [i].activeInHierarchy == false) {
					IgFire [i].gameObject.SetActive (true);
				}
			}

		}

		if (PlayerPrefs.GetInt ("upgradefire") < 4) {
			SetXanhXam (int.Parse (fireUpgrade.text.ToString ()), XanhFireUpgrade, XamFireUpgrade);
		} else {
			if (XamFireUpgrade.activeInHierarchy == false) {
				XanhFireUpgrade.gameObject.SetActive (false);
				XamFireUpgrade.gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// One charge per purchase while fewer than 20 are held.
	/// </summary>
	public void BuyAmmoTulanh() {
		if (PlayerPrefs.GetInt ("counttulanh") < 20) {
			if (PlayerPrefs.GetInt ("coinsum") >= int.Parse(tulanhAmmoCoin.text.ToString())) {
				FlyText (tulanhAmmoCoin);
				PlayerPrefs.SetInt ("coinsum", PlayerPrefs.GetInt ("coinsum") - int.Parse(tulanhAmmoCoin.text.ToString()));

				PlayerPrefs.SetInt ("counttulanh", PlayerPrefs.GetInt ("counttulanh") + 1);
				PlayerPrefs.Save ();

				SetTulanhAmmo();
				SetCoinSum ();
			} else {
				OpenIAP ();
			}
		}
	}

	/// <summary>
	/// Shows the count and recolors the button against the price label.
	/// </summary>
	void SetTulanhAmmo () {
		tulanhAmmoText.text = PlayerPrefs.GetInt ("counttulanh").ToString ();
		SetXanhXam (int.Parse (tulanhAmmoCoin.text.ToString ()), XanhTulanhAmmom, XamTulanhAmmo);
	}

	/// <summary>
	/// Capped at level 4.
	/// </summary>
	public void TulanhUpgrade() {
		if (PlayerPrefs.GetInt ("upgradetulanh") < 4) {
			if (PlayerPrefs.GetInt ("coinsum") >= int.Parse(tulanhUpgrade.text.ToString())) {
				FlyText (tulanhUpgrade);
				PlayerPrefs.SetInt ("coinsum", PlayerPrefs.GetInt ("coinsum") - int.Parse(tulanhUpgrade.text.ToString()));

				PlayerPrefs.SetInt ("upgradetulanh", PlayerPrefs.GetInt ("upgradetulanh") + 1);
				PlayerPrefs.Save ();

				SetTulanhUpgrade();
				SetCoinSum ();
			} else {
				OpenIAP ();
			}
		}
	}

	/// <summary>
	/// Upgrade prices by level: 3000, 5500, 6500, then "MAX" at 4.
	/// </summary>
	void SetTulanhUpgrade () {
		if (PlayerPrefs.GetInt ("upgradetulanh") == 1) {

			tulanhUpgrade.text = "3000";

			if (IgTulanh [0].activeInHierarchy == false) {
				IgTulanh [0].gameObject.SetActive (true);
			}

		} else if (PlayerPrefs.GetInt ("upgradetulanh") == 2) {

			tulanhUpgrade.text = "5500";

			for (int i = 0; i < 2; i++) {
				if (IgTulanh [i].activeInHierarchy == false) {
					IgTulanh [i].gameObject.SetActive (true);
				}
			}

		} else if (PlayerPrefs.GetInt ("upgradetulanh") == 3) {

			tulanhUpgrade.text = "6500";

			for (int i = 0; i < 3; i++) {
				if (IgTulanh [i].activeInHierarchy == false) {
					IgTulanh [i].gameObject.SetActive (true);
				}
			}

		} else if (PlayerPrefs.GetInt ("upgradetulanh") == 4) {

			tulanhUpgrade.text = "MAX";

			for (int i = 0; i < 4; i++) {
				if (IgTulanh [i].activeInHierarchy == false) {
					IgTulanh [i].gameObject.SetActive (true);
				}
			}

		}

		if (PlayerPrefs.GetInt ("upgradetulanh") < 4) {
			SetXanhXam (int.Parse (tulanhUpgrade.text.ToString ()), XanhTulanhUpgrade, XamTulanhUpgrade);
		} else {
			if (XamTulanhUpgrade.activeInHierarchy == false) {
				XanhTulanhUpgrade.gameObject.SetActive (false);
				XamTulanhUpgrade.gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Unlocks for the price on the overlay label. There is no cap check and no floating text.
	/// SetCoinSum redraws from the already updated balance, and the single Save afterward persists
	/// both the balance and the flag. Hiding the overlay matches what Start does on later runs.
	/// </summary>
	public void UziUnlock() {
		if (PlayerPrefs.GetInt ("coinsum") >= int.Parse(UziUnlocText.text.ToString())) {
			PlayerPrefs.SetInt ("coinsum", PlayerPrefs.GetInt ("coinsum") - int.Parse(UziUnlocText.text.ToString()));

			SetCoinSum ();

			PlayerPrefs.SetInt ("uziunlock", 1);
			PlayerPrefs.Save ();

			UziUnlocknow.SetActive(false);
		} else {
			OpenIAP ();
		}
	}

	/// <summary>
	/// Same unlock flow for the M16 flag and overlay.
	/// </summary>
	public void M16Unlock() {
		if (PlayerPrefs.GetInt ("coinsum") >= int.Parse(M16UnlocText.text.ToString())) {
			PlayerPrefs.SetInt ("coinsum", PlayerPrefs.GetInt ("coinsum") - int.Parse(M16UnlocText.text.ToString()));

			SetCoinSum ();

			PlayerPrefs.SetInt ("m16unlock", 1);
			PlayerPrefs.Save ();

			M16Unlocknow.SetActive(false);
		} else {
			OpenIAP ();
		}
	}

	/// <summary>
	/// Same unlock flow for the boom flag and overlay.
	/// </summary>
	public void BoomUnlock() {
		if (PlayerPrefs.GetInt ("coinsum") >= int.Parse(BoomUnlocText.text.ToString())) {
			PlayerPrefs.SetInt ("coinsum", PlayerPrefs.GetInt ("coinsum") - int.Parse(BoomUnlocText.text.ToString()));
			SetCoinSum ();

			PlayerPrefs.SetInt ("boomunlock", 1);
			PlayerPrefs.Save ();

			BoomUnlocknow.SetActive(false);
		} else {
			OpenIAP ();
		}
	}

	/// <summary>
	/// Same unlock flow for the fire flag and overlay.
	/// </summary>
	public void FireUnlock() {
		if (PlayerPrefs.GetInt ("coinsum") >= int.Parse(FireUnlocText.text.ToString())) {
			PlayerPrefs.SetInt ("coinsum", PlayerPrefs.GetInt ("coinsum") - int.Parse(FireUnlocText.text.ToString()));
			SetCoinSum ();

			PlayerPrefs.SetInt ("fireunlock", 1);
			PlayerPrefs.Save ();

			FireUnlocknow.SetActive(false);
		} else {
			OpenIAP ();
		}
	}

	/// <summary>
	/// Same unlock flow for the tulanh flag and overlay.
	/// </summary>
	public void TulanhUnlock() {
		if (PlayerPrefs.GetInt ("coinsum") >= int.Parse(TulanhUnlocText.text.ToString())) {
			PlayerPrefs.SetInt ("coinsum", PlayerPrefs.GetInt ("coinsum") - int.Parse(TulanhUnlocText.text.ToString()));
			SetCoinSum ();
			PlayerPrefs.SetInt ("tulanhunlock", 1);
			PlayerPrefs.Save ();

			TulanhUnlocknow.SetActive(false);
		} else {
			OpenIAP ();
		}
	}

	/// <summary>
	/// Reuses the pool in round-robin order. With three texts, successive purchases use slots 0, 1,
	/// 2, then 0 again, so a fourth quick purchase re-triggers the first text.
	/// </summary>
	public void FlyText(Text textButton) {
		SumFlyText[indexbuy].gameObject.GetComponent<Text>().text = "-" + textButton.text;
		// Places the text at the cursor's world point, taking its depth from the button so it sits
		// in the button's plane. This needs a camera tagged as main.
		SumFlyText [indexbuy].gameObject.transform.position = new Vector3 (Camera.main.ScreenToWorldPoint (Input.mousePosition).x, Camera.main.ScreenToWorldPoint (Input.mousePosition).y, textButton.gameObject.transform.position.z);
		SumFlyText [indexbuy].gameObject.SetActive (true);
		indexbuy++;
		if (indexbuy == SumFlyText.Count) {
			indexbuy = 0;
		}
	}

	public void ShareFacebook()
	{
		// Forwards to the share method of the FBAPI singleton.
		Facebook.Unity.Example.FBAPI.instance.OnClickShare ();
	}

	public void RateApp()
	{
		// Forwards to the rating method of the same singleton.
		Facebook.Unity.Example.FBAPI.instance.Ratting ();
	}

	public void LeaderBroad()
	{
		// Opens the leaderboard through its controller singleton.
		LeaderboardController.Instance.ShowLeaderboar ();
	}

	/// <summary>
	/// Persists the "intro" flag, then records "level1" as the level string through OpenLevelIntro.
	/// No scene is loaded here.
	/// </summary>
	public void Intro()
	{
		PlayerPrefs.SetInt ("intro", 1);
		PlayerPrefs.Save ();

		OpenLevelIntro ("level1");
	}
}

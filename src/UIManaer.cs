/*
 * Drives the level's UI. It reuses pooled floating score texts, passes menu buttons on to other
 * managers, and changes scenes in two steps. First, OpenLevel resets the time scale, stores the
 * target scene name in a shared field and fires the canvas animator's fight trigger. Then a later
 * call to FightOpenLevel loads that stored name. Reward-ad buttons show or hide their panels
 * around the rewarded video.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class UIManaer : MonoBehaviour {
	public static UIManaer Instance;
	public GameObject PanelWO;
	[HideInInspector]
	public GameObject MusicManagerObj;

	public List<GameObject> FlyText = new List<GameObject>();
	public List<GameObject> ParticalDomSang = new List<GameObject>();
	string fightOpend = string.Empty;
	public GameObject BuyAmmoObj;
	public Transform flyText;
	public GameObject targetCoin;
	[HideInInspector]
	public int indexAdsBack = 0;

	public GameObject PanelLoader;
	bool loadScene = false;
	public Text loadingText;
	public Image Igslider;
	private AsyncOperation operation;

	private float progress;
	public GameObject buttonWatchAds;
	public GameObject rewardWatchAds;

	/// <summary>
	/// Uses the first inactive pooled text, moves it to po and shows index; if every pooled text is
	/// active, nothing is shown.
	/// </summary>
	public void FlyTextGamePlay (Vector3 po, int index){
		for (int i = 0; i < FlyText.Count;i++){
			if (!FlyText[i].activeInHierarchy){
				FlyText[i].gameObject.transform.position = po;
				FlyText[i].gameObject.GetComponent<Text>().text = index.ToString();
				FlyText[i].gameObject.SetActive(true);
				break;
			}
		}
	}
	private void Awake()
	{
		Application.targetFrameRate = 50;
	}
	// Use this for initialization
	void Start () {
		
		// Instance is assigned in Start, so it stays null until this object's Start has run.
		Instance = this;
		loadingText = ManagerItem.Instance.LoadingText;
		// Fills the pool from flyText's children; until this runs, FlyTextGamePlay finds nothing
		// to show.
		for (int i = 0; i < flyText.childCount; i++) {
			FlyText.Add (flyText.GetChild (i).gameObject);
		}
		PanelLoader = ManagerScore.Instance.canvasLoader;
		Igslider = ManagerScore.Instance.igLoader.GetComponent<Image>();
		MusicManagerObj = GameObject.FindGameObjectWithTag("musicmanager");
	}
	public void Setting(){
		MusicManagerObj.GetComponent<MusicManager> ().CanvasSetting ();
	}
	public void ReloadSence(){
		
		if (Time.timeScale != 1) {
			Time.timeScale = 1;
		}
		OpenLevel (this.gameObject.scene.name);
	}
	public void NextSence(){
		string s = this.gameObject.scene.name;
		// Expects names like "level7": Substring(5) drops the five-letter prefix, so level7 yields
		// 7 and opens level8. A name whose remainder is not an integer throws.
		s = s.Substring(5);
		s = "level" + (int.Parse(s) + 1).ToString();
		OpenLevel (s);
	}
	public void BackStartGame(){
		UIStartGame.indexChoosePanel = 0;
		if (Time.timeScale != 1) {
			Time.timeScale = 1;
		}
		OpenLevel ("StartGame");
	}
	public void BackShopGame(){
		UIStartGame.indexChoosePanel = 2;
		if (Time.timeScale != 1) {
			Time.timeScale = 1;
		}
		OpenLevel ("StartGame");
	}
	public void BackMenuGame(){
		UIStartGame.indexChoosePanel = 1;
		if (Time.timeScale != 1) {
			Time.timeScale = 1;
		}
		OpenLevel ("StartGame");
	}
	public void SetNewCompleteLevel(){
		ManagerScore.Instance.SetNewComplete ();
	}
	public void SetStartCount(){
		ManagerScore.Instance.isStartCount = true;
	}
	void Update(){
		if (loadScene) {
			// PingPong on Time.time moves the alpha from 0 to 1 and back over two seconds, which
			// makes the loading text pulse.
			loadingText.color =  new Color(loadingText.color.r,loadingText.color.g,loadingText.color.b,Mathf.PingPong(Time.time,1));
		}
	}
	public void OpenLevel(string level)
	{
		if (Time.timeScale != 1) {
			Time.timeScale = 1;
		}
		// Held until FightOpenLevel runs; a second OpenLevel call before then replaces the target.
		fightOpend = level;
		ManagerScore.Instance.animCanvas.SetTrigger ("fight");
	}
	public void FightOpenLevel(){
		SceneManager.LoadScene (fightOpend);
	}
	public void PauseGamePlay(){
		ManagerScore.Instance.PauseGame ();
	}


	public void GetButtonReward(){
		// The button appears only when a rewarded video has already loaded.
		if (AdmodADS.instance.rewardBasedVideo.IsLoaded()) {
			buttonWatchAds.SetActive (true);
		}
	}
	public void ButtonWatchAdsDis(){
		buttonWatchAds.SetActive (false);
		AdmodADS.instance.rewardBasedVideo.Show ();
	}
	public void RewardWatchAdsDis(){
		rewardWatchAds.SetActive (false);
	}
	public void RewardedCoinVideo(){
		rewardWatchAds.SetActive (true);
	}
	public void DoubleCoin(){
		ManagerScore.Instance.RewardCoinDouble ();
	}
}

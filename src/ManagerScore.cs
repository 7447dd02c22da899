using UnityEngine;

public class ManagerScore : MonoBehaviour {
	public static ManagerScore Instance;
	public GameObject canvasLoader;
	public GameObject igLoader;
	public Animator animCanvas;
	public GameObject panelPause;
	// The coins this level pays, set in the level's scene.
	public int coinLevel;
	[HideInInspector]
	public bool isStartCount;

	void Awake(){
		Instance = this;
	}

	void Update(){
		if (isStartCount) {
			isStartCount = false;
			GameBillingManagerExample.AddCoin (coinLevel);
		}
	}

	/// <summary>
	/// The scene name is "level" and the level's number, as UIManaer.NextSence reads it. The number
	/// becomes "openlevel" when higher, so UIStartGame opens the next level.
	/// </summary>
	public void SetNewComplete(){
		int level = int.Parse (gameObject.scene.name.Substring (5));
		if (level > PlayerPrefs.GetInt ("openlevel")) {
			PlayerPrefs.SetInt ("openlevel", level);
			PlayerPrefs.Save ();
		}
	}

	public void RewardCoinDouble(){
		GameBillingManagerExample.AddCoin (coinLevel);
	}

	public void PauseGame(){
		Time.timeScale = 0;
		panelPause.SetActive (true);
	}
}

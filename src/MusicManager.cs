/*
 * Keeps one music object across scenes and switches between its menu and level sources, stopping
 * the other one and starting the chosen one only when it is not already playing, while
 * CanvasSetting shows the settings panel.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
	public static MusicManager Instance;
	public GameObject canvasSetting;
	public AudioSource musicMenu;
	public AudioSource musicLevel;

	void Awake()
	{
		// Kept across scenes like LoadAPIID: the first one stays, later copies are destroyed.
		if (Instance)
		{
			Destroy(gameObject);
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	public void CanvasSetting(){
		canvasSetting.SetActive (true);
	}

	public void SetStartSettingSound(){
		musicLevel.Stop ();
		if (!musicMenu.isPlaying) {
			musicMenu.Play ();
		}
	}

	public void StartLevel(){
		musicMenu.Stop ();
		if (!musicLevel.isPlaying) {
			musicLevel.Play ();
		}
	}
}

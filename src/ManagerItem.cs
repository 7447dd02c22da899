/*
 * Holds a loading text and makes the last woken instance reachable through Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerItem : MonoBehaviour {
	public static ManagerItem Instance;
	public Text LoadingText;

	void Awake(){
		Instance = this;
	}
}

using UnityEngine;
using SA.Common.Pattern;

/// <summary>
/// Starts tracking and then sets the tracker ID, both in Awake.
/// </summary>
public class AnalyticADR : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// enable analytic tracking
		AndroidGoogleAnalytics.instance.StartTracking();
		 
		AndroidGoogleAnalytics.instance.SetTrackerID("UA-00000000-0");
	}
	
	void Start () {
        
    }

	// Update is called once per frame
	void Update () {
		
	}
}

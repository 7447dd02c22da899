using UnityEngine;
using SA.Common.Pattern;

/// <summary>
/// Starts Android Google Analytics tracking on wake. It sets no tracker ID.
/// </summary>
public class AlalyticAPI : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
    {
        // enable analytic tracking
        AndroidGoogleAnalytics.instance.StartTracking();
    }
}

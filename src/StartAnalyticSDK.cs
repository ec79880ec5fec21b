/*
 * Starts the Unity Analytics SDK once, in Start, using the production or development app id
 * depending on finalReleaseTracking. The result is logged only when debugMode is true, and nothing
 * in this class sets it.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class StartAnalyticSDK : MonoBehaviour {
    public bool finalReleaseTracking;
	private bool debugMode = false;

	void Start () {
        if(finalReleaseTracking) {
            AnalyticsResult result = UnityAnalytics.StartSDK ("YOUR_PRODUCTION_APP_ID");
            if (debugMode) {
                Debug.Log (result);
                Debug.Log ("PRODUCTION TRACKING STARTED");
            }
        } else {
            AnalyticsResult result = UnityAnalytics.StartSDK ("YOUR_DEVELOPMENT_APP_ID");
            if (debugMode) {
                Debug.Log (result);
                Debug.Log ("DEVELOPER TRACKING STARTED");
            }
                
        }
	}

}

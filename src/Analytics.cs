/*
 * Sends Unity Analytics custom events about level play. Each public method builds a payload
 * dictionary holding GameManager.version and, for level events, the level id, then chooses an
 * event name from its arguments and sends it with UnityAnalytics.CustomEvent. The returned
 * AnalyticsResult is logged only when debugMode is true, and nothing in this class changes that
 * field.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using System.Collections.Generic;

public static class Analytics {

    /// <summary>
    /// The values are set explicitly. TrackExitLevel turns each one into an event suffix, so Skip
    /// is sent as "ExitLevel-Skip".
    /// </summary>
    public enum LeaveType {Finish = 0, Skip = 1, Exit = 2};

    private static bool debugMode = false;

    public static void TrackScore(int levelId, int starCount) {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // Level 3 is sent as "lvl-3". The start, retry and exit events use the same key and
        // format.
        data.Add ("levelId", "lvl-" + levelId.ToString());
        data.Add ("version", GameManager.version);
        string scoreString = string.Empty;
        // Zero stars is a failure. Any other count, negative counts included, is sent as a
        // success, and the star count itself is not put in the payload.
        if(starCount==0) {
            scoreString = "ScoreLevel-Fail";
        } else {
            scoreString = "ScoreLevel-Success";
        }
        AnalyticsResult result = UnityAnalytics.CustomEvent (scoreString, data);
        if (debugMode)
            Debug.Log (scoreString + " - " + result);
    }

    public static void TrackStartLevel(int levelId) {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add ("levelId", "lvl-" + levelId.ToString());
        data.Add ("version", GameManager.version);
        AnalyticsResult result = UnityAnalytics.CustomEvent ("StartLevel", data);
        if (debugMode)
            Debug.Log ("StartLevel: "+ result);
    }

    public static void TrackRetryLevel(int levelId) {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add ("levelId", "lvl-" + levelId.ToString());
        data.Add ("version", GameManager.version);
        string eventName = "RetryLevel";
        AnalyticsResult result = UnityAnalytics.CustomEvent (eventName, data);
        if (debugMode)
            Debug.Log (eventName + " - " + result);
    }

    public static void TrackExitLevel(int levelId, LeaveType leaveType) {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add ("levelId", "lvl-" + levelId.ToString());
        data.Add ("version", GameManager.version);
        string exitString = string.Empty;
        switch(leaveType) {
        case LeaveType.Finish:
            exitString = "Success";
            break;
        case LeaveType.Skip:
            exitString = "Skip";
            break;
        case LeaveType.Exit:
            exitString = "Exit";
            break;
        // Only reached when a value outside 0 to 2 is cast to LeaveType, and then the event is
        // "ExitLevel-INVALID-LEAVETYPE".
        default:
            exitString = "INVALID-LEAVETYPE";
            break;
        }
        string eventString = "ExitLevel-" + exitString;
        AnalyticsResult result = UnityAnalytics.CustomEvent (eventString, data);
        if (debugMode)
            Debug.Log (eventString + " - " + result);
    }

    public static void TrackBuyLevelEnter() {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // This event has no level id, only the version.
        data.Add ("version", GameManager.version);
        AnalyticsResult result = UnityAnalytics.CustomEvent ("BuyLevelEnter", data);
        if (debugMode)
            Debug.Log ("Buy Level Enter: " + result);
    }

}

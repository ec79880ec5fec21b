/*
 * Raises the physics solver iteration count to 100, then, if demoCanExpire is set, loads
 * demoDoneLevelName once the local time passes the configured expiry day.
 */
using UnityEngine;
using System;

public class MainMenuGameManager :  MonoBehaviour {

    public string demoDoneLevelName;
    public bool demoCanExpire = false;
    public int demoExpireYear = 2015;
    public int demoExpireMonth = 6;
    public int demoExpireDay = 1;


    void Start() {
        Physics.solverIterationCount = 100;
        
        if (demoCanExpire) {
            DateTime currentDate = DateTime.Now;
            DateTime expireDate = new DateTime(demoExpireYear, demoExpireMonth, demoExpireDay);

            // The expiry date carries a midnight time, so any moment after midnight on that day
            // already counts as expired.
            if (currentDate.CompareTo(expireDate) > 0) {
                // Date is later than the expire date!
                Application.LoadLevel(demoDoneLevelName);
            }
        }
    }
}

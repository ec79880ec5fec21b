/*
 * When Destroy is called, plays the destroy sound if sound effects are on, makes GameManager clear
 * and respawn all prefabs, then destroys this object. The destroyed flag makes any later call
 * return at once.
 */
using UnityEngine;

public class CubeHandleManager : MonoBehaviour {
    public AudioClip destroySound;
    bool destroyed;
	void Destroy() {
        if(destroyed) {
            return;
        }
        if(Settings.isSoundFxOn()) {
            AudioSource.PlayClipAtPoint(destroySound, rigidbody.worldCenterOfMass);
        }
        GameManager.Current.clearAllPrefabs();
        GameManager.Current.spawnAllPrefabs();
        Destroy(gameObject);
        destroyed = true;
    }
}

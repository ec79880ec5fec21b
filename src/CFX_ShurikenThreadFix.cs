/*
 * On every enable, stops emission on all child particle systems, then a frame later turns emission
 * back on and restarts each one.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour {
    ParticleSystem[] systems;

    void OnEnable() {
        systems = GetComponentsInChildren<ParticleSystem>();

        foreach(ParticleSystem ps in systems) {
            ps.enableEmission = false;
        }
        StartCoroutine("WaitFrame");
    }

    private IEnumerator WaitFrame() {
        // Waiting one frame moves the restart to the next frame. Play(true) also restarts each
        // system's child systems.
        yield return null;
        foreach(ParticleSystem ps in systems) {
            ps.enableEmission = true;
            ps.Play(true);
        }
    }
}

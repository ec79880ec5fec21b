using UnityEngine;

/// <summary>
/// Plays the game's named sound clips, only while sound effects are on.
/// </summary>
public static class SoundManager
{
    public static string clipFolder = "Sounds/";

    public static void playClip(string clipName, float volume) {
        if (!Settings.isSoundFxOn()) {
            return;
        }
        AudioClip clip = Resources.Load<AudioClip>(clipFolder + clipName);
        Vector3 position = Vector3.zero;
        if (Camera.main != null) {
            position = Camera.main.transform.position;
        }
        AudioSource.PlayClipAtPoint(clip, position, volume);
    }

    // Plays one of the named clips, picked at random.
    public static void playRandomClip(string[] clipNames, float volume) {
        playClip(clipNames[Random.Range(0, clipNames.Length)], volume);
    }
}

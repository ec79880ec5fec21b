// Stand-in for UnityEngine's AudioSource: nothing is heard; each sound played is written down as an EngineHost note.
using System.Globalization;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool playing;
        private float playStart;

        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        // True from Play until the clip's length has passed (real time, as sound ignores timeScale) or Stop.
        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.unscaledTime < playStart + clip.length); }
        }

        public void Play()
        {
            if (clip == null || !CanPlay())
                return;
            playing = true;
            playStart = Time.unscaledTime;
            Write(clip, volume, mute);
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (CanPlay())
                Write(clip, volume * volumeScale, mute);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { Write(clip, volume, false); }

        // As in the engine, a disabled source or one on an inactive object plays nothing.
        private bool CanPlay() { return enabled && gameObject.activeInHierarchy; }

        // "sound: NAME volume V", with " (muted)" when the source is muted or the listener's volume is 0.
        private static void Write(AudioClip clip, float volume, bool muted)
        {
            if (clip == null)
                return;
            string line = "sound: " + clip.name + " volume " + volume.ToString("0.###", CultureInfo.InvariantCulture);
            if (muted || AudioListener.volume <= 0f)
                line += " (muted)";
            EngineHost.Note(line);
        }
    }
}

// Stand-in for UnityEngine's AudioListener: the master volume (0 mutes every sound).
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}

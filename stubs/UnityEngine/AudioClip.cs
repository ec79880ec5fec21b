// Stand-in for UnityEngine's AudioClip: a named placeholder sound with a length in seconds.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public AudioClip(string name, float length = 1f)
        {
            this.name = name;
            this.length = length;
        }
    }
}

// Stand-in for UnityEngine's ParticleSystem: plays for startDelay + duration (scaled time) or until stopped; nothing is emitted.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool started;
        private float startTime;

        public float duration { get; set; } = 1f;
        public float startDelay { get; set; }
        public bool loop { get; set; }
        public bool enableEmission { get; set; } = true;

        public bool isPlaying
        {
            get { return started && (loop || Time.time < startTime + startDelay + duration); }
        }

        // Like the engine, Play and Stop act on the child systems too unless told otherwise; Play leaves a playing system as it is.
        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                if (system.isPlaying)
                    continue;
                system.started = true;
                system.startTime = Time.time;
            }
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
                system.started = false;
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this };
        }
    }
}

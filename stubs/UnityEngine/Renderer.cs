// Stand-in for UnityEngine's Renderer: whether it shows and which material; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material instance;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }

        // Like the engine, a read makes this renderer its own copy of the shared material (once per shared material).
        public Material material
        {
            get
            {
                if ((object)instance == null || (object)instance != (object)sharedMaterial)
                {
                    instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material("Default-Material");
                    instance.name += " (Instance)";
                    sharedMaterial = instance;
                }
                return instance;
            }
            set
            {
                instance = value;
                sharedMaterial = value;
            }
        }
    }
}

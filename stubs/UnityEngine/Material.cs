// Stand-in for UnityEngine's Material: a blank placeholder with a name and a colour.
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;

        public Material(string name) { this.name = name; }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }
}

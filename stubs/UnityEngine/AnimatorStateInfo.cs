// Stand-in for UnityEngine's AnimatorStateInfo: which state an Animator is in.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string stateName;

        public AnimatorStateInfo(string stateName) { this.stateName = stateName; }

        // Matches the state's name, or its full path on the base layer.
        public bool IsName(string name)
        {
            return stateName != null && (name == stateName || name == "Base Layer." + stateName);
        }
    }
}

// Stand-in for UnityEngine's Behaviour: a component that can be enabled and disabled (OnEnable/OnDisable follow).
namespace UnityEngine {
    public class Behaviour : Component {
        internal bool enabledField = true;
        internal bool awoken;       // Awake was called
        internal bool enabledCalled; // OnEnable was called, OnDisable not since
        internal bool started;      // Start was called

        public bool enabled {
            get { return enabledField; }
            set {
                if (enabledField == value)
                    return;
                enabledField = value;
                EngineHost.Activate(this);
            }
        }
    }
}

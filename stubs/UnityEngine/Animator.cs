// Stand-in for UnityEngine's Animator: the controller's states and transitions come from the host; it moves between them once a frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private class Transition
        {
            public string from, to, parameter;
            public bool value;
            public float afterSeconds;
        }

        // Replaced rather than changed in place, so a copy made by Instantiate never shares them.
        private List<string> states = new List<string>();
        private List<Transition> transitions = new List<Transition>();
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private HashSet<string> triggers = new HashSet<string>();
        private string current;
        private float timeInState;

        // Host side: the first state added is the entry state.
        public void AddState(string name)
        {
            states = new List<string>(states) { name };
            if (current == null)
                current = name;
        }

        // Host side: taken when the parameter condition holds (none; a bool equal to value; a trigger set, then
        // consumed) and at least afterSeconds of scaled time were spent in `from`.
        public void AddTransition(string from, string to, string parameter = null, bool value = true, float afterSeconds = 0f)
        {
            Transition transition = new Transition { from = from, to = to, parameter = parameter, value = value, afterSeconds = afterSeconds };
            transitions = new List<Transition>(transitions) { transition };
        }

        public void SetBool(string name, bool value) { bools = new Dictionary<string, bool>(bools) { [name] = value }; }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        public void SetTrigger(string name) { triggers = new HashSet<string>(triggers) { name }; }

        public void ResetTrigger(string name)
        {
            HashSet<string> rest = new HashSet<string>(triggers);
            rest.Remove(name);
            triggers = rest;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(current); }

        // At most one transition a frame, the first one (in the order added) whose conditions hold.
        protected internal override void EngineUpdate()
        {
            if (current == null)
                return;
            timeInState += Time.deltaTime;
            foreach (Transition transition in transitions)
            {
                if (transition.from != current || timeInState < transition.afterSeconds)
                    continue;
                if (transition.parameter != null)
                {
                    if (triggers.Contains(transition.parameter))
                        ResetTrigger(transition.parameter);
                    else if (GetBool(transition.parameter) != transition.value)
                        continue;
                }
                current = transition.to;
                timeInState = 0f;
                return;
            }
        }
    }
}

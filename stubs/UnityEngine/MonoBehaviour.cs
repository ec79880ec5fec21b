// Stand-in for UnityEngine's MonoBehaviour: the base of the game's scripts; coroutines and Invoke (the frame loop in EngineHost runs them).
using System.Collections;
using System.Reflection;

namespace UnityEngine {
    public class MonoBehaviour : Behaviour {
        // Runs the first step at once; refused (error, null) on an inactive object.
        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value) {
            MethodInfo method = EngineHost.FindMethod(GetType(), methodName, value != null ? 1 : 0)
                             ?? EngineHost.FindMethod(GetType(), methodName, value != null ? 0 : 1);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType)) {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)EngineHost.CallMethod(method, this, value);
            return StartCoroutine(routine, methodName);
        }

        private bool CanStartCoroutine() {
            if (gameObject.activeInHierarchy)
                return true;
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return false;
        }

        private Coroutine StartCoroutine(IEnumerator routine, string methodName) {
            if (!CanStartCoroutine())
                return null;
            Coroutine co = new Coroutine(this, routine, methodName);
            EngineHost.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(string methodName) {
            foreach (Coroutine co in EngineHost.coroutines)
                if (ReferenceEquals(co.owner, this) && co.methodName == methodName)
                    co.done = true;
        }

        public void StopAllCoroutines() {
            foreach (Coroutine co in EngineHost.coroutines)
                if (ReferenceEquals(co.owner, this))
                    co.done = true;
        }

        // Invoke waits in scaled time; it keeps running while the object is inactive (as in the engine).
        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) {
            EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, methodName = methodName, due = Time.timeD + time, repeatRate = repeatRate });
        }

        public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.methodName == methodName); }

        public bool IsInvoking(string methodName) { return EngineHost.invokes.Exists(i => ReferenceEquals(i.owner, this) && i.methodName == methodName); }
    }
}

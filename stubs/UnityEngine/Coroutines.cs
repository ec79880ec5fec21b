// Stand-in for UnityEngine's coroutine types: YieldInstruction, WaitForSeconds, AsyncOperation and Coroutine (one running coroutine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class YieldInstruction { }

    // Waits in scaled time: at Time.timeScale 0 it never ends.
    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Returned by Application.LoadLevelAsync; isDone turns true once the load happened.
    public class AsyncOperation : YieldInstruction {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;   // when started by name
        internal bool done;
        private readonly List<IEnumerator> stack = new List<IEnumerator>(); // nested IEnumerators
        private object waitingOn;
        private int yieldFrame;
        private double resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
            this.owner = owner;
            this.methodName = methodName;
            stack.Add(routine);
        }

        // Whether what it yielded lets it go on in this frame (never in the frame it yielded).
        internal bool Ready() {
            if (Time.frameCount <= yieldFrame)
                return false;
            if (waitingOn is WaitForSeconds)
                return Time.timeD + 1e-5 >= resumeTime;
            if (waitingOn is AsyncOperation)
                return ((AsyncOperation)waitingOn).isDone;
            if (waitingOn is Coroutine)
                return ((Coroutine)waitingOn).done;
            return true; // null, a number, anything else: next frame
        }

        // Runs to the next yield; an exception ends the coroutine and goes on to the caller.
        internal void Step() {
            while (!done) {
                IEnumerator top = stack[stack.Count - 1];
                bool more;
                try {
                    more = top.MoveNext();
                } catch {
                    done = true;
                    throw;
                }
                if (done)
                    return;
                if (!more) {
                    stack.RemoveAt(stack.Count - 1);
                    done = stack.Count == 0;
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator) {
                    stack.Add((IEnumerator)yielded);
                    continue;
                }
                waitingOn = yielded;
                yieldFrame = Time.frameCount;
                if (yielded is WaitForSeconds)
                    resumeTime = Time.timeD + ((WaitForSeconds)yielded).seconds;
                return;
            }
        }
    }
}

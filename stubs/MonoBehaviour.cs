// Stands in for the Unity engine: scripts and their coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// Runs the routine at once up to its first yield; the frame loop goes on with it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine };
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            Coroutine coroutine = StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
            coroutine.name = methodName;
            return coroutine;
        }

        /// <summary>
        /// Stops the coroutines that were started by this method name.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
            coroutines.ForEach(c => c.done |= c.name == methodName);
        }

        internal void StepCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && coroutine.frame != Time.frameCount && coroutine.Ready())
                {
                    coroutine.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        internal int frame;
        object waitingFor;
        float resumeAt;

        internal bool Ready() => waitingFor is Coroutine other ? other.done : Time.time >= resumeAt;

        internal void Step()
        {
            frame = Time.frameCount;
            try
            {
                done = !routine.MoveNext();
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
                done = true;
            }
            waitingFor = done ? null : routine.Current;
            resumeAt = waitingFor is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}

// Plain stand-in of the Unity engine (Unity is not on these machines): scripts and their coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine: a stack of iterators (nested ones on top) and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitFor;
        float resumeAt;
        internal bool done, atEndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; this.methodName = methodName;
            stack.Push(routine);
        }

        bool Ready(bool endOfFrame)
        {
            switch (waitFor)
            {
                case null: return !endOfFrame;
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= resumeAt;
                case Coroutine c: return !endOfFrame && c.done;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                case WWW www: www.WaitBriefly(); return !endOfFrame && www.isDone;
                default: return !endOfFrame;
            }
        }

        // Runs the coroutine until its next yield, when what it waits for is ready.
        internal void Step(bool endOfFrame)
        {
            if (done || !Ready(endOfFrame)) return;
            waitFor = null;
            while (stack.Count > 0)
            {
                bool more;
                try { more = stack.Peek().MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); done = true; return; }
                if (!more) { stack.Pop(); continue; }
                var y = stack.Peek().Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                waitFor = y;
                if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
            done = true;
        }
    }

    public partial class MonoBehaviour : Behaviour
    {
        [EngineState] internal bool awoken, started;
        [EngineState] internal readonly List<Coroutine> coroutines = new List<Coroutine>();


        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Messages.Find(GetType(), methodName).FirstOrDefault();
            if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return Begin(routine, methodName);
        }

        Coroutine Begin(IEnumerator routine, string name)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, name);
            coroutines.Add(c);
            c.Step(false);
            if (c.done) coroutines.Remove(c);
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in coroutines.Where(c => c.methodName == methodName).ToList()) { c.done = true; coroutines.Remove(c); }
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.done = true; coroutines.Remove(routine); } }
        /// <summary>
        /// An empty body, so the coroutine keeps running. Unity stops the coroutine that was
        /// started with this enumerator.
        /// </summary>
        public void StopCoroutine(IEnumerator routine) { }
        public void StopAllCoroutines()
        {
            foreach (var c in coroutines) c.done = true;
            coroutines.Clear();
        }

        internal void StepCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                c.Step(endOfFrame);
                if (c.done) coroutines.Remove(c);
            }
        }

        /// <summary>
        /// The delayed call runs as a coroutine, so StopAllCoroutines, StopCoroutine("invoke") and
        /// disabling the script cancel it here. In Unity these leave a pending Invoke alone, and
        /// CancelInvoke is what cancels it.
        /// </summary>
        public void Invoke(string methodName, float time) => Begin(Delayed(methodName, time, -1), "invoke");
        IEnumerator Delayed(string methodName, float time, float repeat)
        {
            yield return new WaitForSeconds(time);
            do { Messages.Call(this, methodName); if (repeat >= 0) yield return new WaitForSeconds(repeat); } while (repeat >= 0);
        }

        public static void print(object message) => Debug.Log(message);
    }
}

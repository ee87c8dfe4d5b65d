// Stand-in for Unity's MonoBehaviour and its coroutines (engine stand-in; see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.FindCoroutineMethod(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
                routine = (IEnumerator)m.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            if (routine == null) return null;
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.m_MethodName == methodName); }

        public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }
    }

    public partial class YieldInstruction
    {
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed partial class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal object m_Wait;
        internal int m_ResumeFrame;
        internal float m_ResumeTime;
        internal bool m_EndOfFrame;

        internal Coroutine() { }
    }

    /// <summary>Runs the coroutines of all behaviours.</summary>
    internal static class Coroutines
    {
        static readonly List<Coroutine> s_Active = new List<Coroutine>();

        internal static void Clear()
        {
            foreach (Coroutine c in s_Active) c.m_Done = true;
            s_Active.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (Object.IsNull(owner)) return null;
            if (!owner.gameObject.activeInHierarchy || owner.gameObject.m_IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_MethodName = methodName;
            c.m_Stack.Push(routine);
            s_Active.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Active)
            {
                if (ReferenceEquals(c.m_Owner, owner) && !c.m_Done && match(c)) c.m_Done = true;
            }
        }

        internal static void StopAll(MonoBehaviour owner) { Stop(owner, c => true); }

        static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.m_Done = true;
                    return;
                }
                if (c.m_Done) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0)
                    {
                        c.m_Done = true;
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                c.m_Wait = y;
                c.m_EndOfFrame = y is WaitForEndOfFrame;
                c.m_ResumeFrame = Time.frameCount + 1;
                if (c.m_EndOfFrame && World.InFrame && !World.EndOfFramePassed) c.m_ResumeFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.m_ResumeTime = Time.time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.m_EndOfFrame != endOfFrame) return false;
            object y = c.m_Wait;
            if (y is Coroutine other) return other.m_Done;
            if (Time.frameCount < c.m_ResumeFrame) return false;
            if (y is WaitForSeconds) return Time.time >= c.m_ResumeTime - 1e-4f;
            if (y is WWW www) return www.isDone;
            if (y is AsyncOperation op) return op.isDone;
            // WaitForFixedUpdate also ends up here: it resumes in the normal pass after Update on
            // the next frame. In Unity it resumes after the next FixedUpdate.
            return true;
        }

        /// <summary>Resumes the coroutines whose wait is over (the normal pass after Update, or the end-of-frame pass).</summary>
        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in s_Active.ToArray())
            {
                if (c.m_Done) continue;
                if (Object.IsNull(c.m_Owner) || !c.m_Owner.gameObject.activeInHierarchy)
                {
                    c.m_Done = true;
                    continue;
                }
                if (Ready(c, endOfFrame)) Step(c);
            }
            s_Active.RemoveAll(c => c.m_Done);
        }
    }
}

// Stand-in for Unity's coroutines (stubs/: no Unity here): Coroutine, yield instructions and their scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Here it is only an abstract keepWaiting property that the scheduler polls. Unity's
    /// CustomYieldInstruction also implements IEnumerator, with MoveNext returning keepWaiting.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Nested, Custom }
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal Wait m_Kind;
        internal object m_Yielded;
        internal int m_WaitFrame;
        internal float m_ResumeAt;
        internal bool m_Done, m_Finished;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
        internal Coroutine() { }
    }

    internal static class Scheduler
    {
        internal static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Running.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                bool more;
                try { more = c.m_Routine.MoveNext(); }
                catch (Exception e) { Stop(c); Debug.LogException(e); return; }
                if (c.m_Done) return;
                if (!more) { Finish(c); return; }
                object y = c.m_Routine.Current;
                c.m_Yielded = y;
                c.m_WaitFrame = PlayerLoop.FrameCount;
                Coroutine child = null;
                switch (y)
                {
                    case WaitForSeconds w: c.m_Kind = Coroutine.Wait.Seconds; c.m_ResumeAt = Time.time + w.m_Seconds; return;
                    case WaitForEndOfFrame _: c.m_Kind = Coroutine.Wait.EndOfFrame; return;
                    case Coroutine nested: child = nested; break;
                    case CustomYieldInstruction _: c.m_Kind = Coroutine.Wait.Custom; return;
                    default: c.m_Kind = Coroutine.Wait.Frame; return;
                }
                if (child.m_Finished) continue;
                c.m_Kind = Coroutine.Wait.Nested;
                child.m_Waiters.Add(c);
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = c.m_Finished = true;
            s_Running.Remove(c);
            foreach (var w in c.m_Waiters.ToArray()) if (!w.m_Done && w.m_Kind == Coroutine.Wait.Nested) Step(w);
        }

        internal static void Stop(Coroutine c)
        {
            c.m_Done = true;
            s_Running.Remove(c);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in s_Running.Where(c => ReferenceEquals(c.m_Owner, owner)).ToArray()) Stop(c);
        }

        // After Update: coroutines waiting on null, WaitForSeconds or a CustomYieldInstruction.
        internal static void ResumePhase()
        {
            foreach (var c in s_Running.ToArray())
            {
                if (c.m_Done || c.m_WaitFrame >= PlayerLoop.FrameCount) continue;
                if (!c.m_Owner) { Stop(c); continue; }
                bool resume = c.m_Kind switch
                {
                    Coroutine.Wait.Frame => true,
                    Coroutine.Wait.Seconds => Time.time + 1e-4f >= c.m_ResumeAt,
                    Coroutine.Wait.Custom => !((CustomYieldInstruction)c.m_Yielded).keepWaiting,
                    _ => false,
                };
                if (resume) Step(c);
            }
        }

        internal static void EndOfFramePhase()
        {
            foreach (var c in s_Running.Where(c => c.m_Kind == Coroutine.Wait.EndOfFrame).ToArray())
                if (!c.m_Done && c.m_Kind == Coroutine.Wait.EndOfFrame) Step(c);
        }
    }
}

// Stand-in for Unity's player loop and UnityEngine.Time (stubs/: no Unity here): frames with a fixed time step.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class PlayerLoop
    {
        public const float TimeStep = 0.02f;
        public static int FrameCount;

        public static void Frame()
        {
            FrameCount++;
            // Time advances by a fixed 0.02 s per frame, so 50 frames make one second, unlike
            // Unity, where deltaTime is the measured frame time.
            Time.time = FrameCount * TimeStep;
            Time.deltaTime = TimeStep;
            Lifecycle.s_Behaviours.RemoveAll(b => b.m_Destroyed);
            var all = Lifecycle.s_Behaviours.ToArray();
            foreach (var b in all)
            {
                if (!b || b.m_Started || !b.m_OnEnableCalled || !b.isActiveAndEnabled) continue;
                b.m_Started = true;
                if (Lifecycle.Call(b, "Start") is IEnumerator routine && b.isActiveAndEnabled) b.StartCoroutine(routine);
            }
            foreach (var b in all) if (b && b.m_Started && b.isActiveAndEnabled) Lifecycle.Call(b, "Update");
            Scheduler.ResumePhase();
            Scheduler.EndOfFramePhase();
            Object.ProcessPendingDestroys();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / (double)TimeStep - 1e-4);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void SendApplicationFocus(bool hasFocus)
        {
            foreach (var b in Lifecycle.s_Behaviours.ToArray())
                if (b && b.m_Awoken && b.isActiveAndEnabled) Lifecycle.Call(b, "OnApplicationFocus", hasFocus, typeof(bool));
        }

        public static void Reset()
        {
            foreach (var go in GameObject.s_All.Where(g => g.transform.m_Parent == null).ToArray()) Lifecycle.DestroyNow(go);
            Object.ClearPendingDestroys();
            Scheduler.s_Running.Clear();
            Lifecycle.s_Behaviours.Clear();
            GameObject.s_All.Clear();
            FrameCount = 0;
            Time.time = Time.deltaTime = 0f;
            EventSystems.EventSystem.m_EventSystems.Clear();
            Application.ResetHost();
            Input.ResetHost();
            Screen.ResetHost();
            Cursor.current = null;
            WebCamTexture.devices = new WebCamDevice[0];
            PlayerPrefs.Reload();
        }
    }
}

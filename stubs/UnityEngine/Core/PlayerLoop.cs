// The engine's frame loop, which the start program runs: each frame Start (once, before the first Update),
// Update, coroutines, LateUpdate and end-of-frame coroutines, for every live MonoBehaviour.
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool quitting;

        internal static Coroutine Start(Coroutine c)
        {
            coroutines.Add(c);
            c.Step(false);
            return c;
        }

        // Plays frames at Application.targetFrameRate (60 when unset) until Application.Quit or the frame
        // limit; returns the number of frames played.
        public static int Run(int frameLimit)
        {
            var clock = Stopwatch.StartNew();
            int frames = 0;
            while (frames < frameLimit)
            {
                float frameTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
                // After the first frame, deltaTime is the real time since the previous frame, with
                // no upper bound, whereas Unity caps it at Time.maximumDeltaTime.
                Time.Advance(frames == 0 ? frameTime : (float)clock.Elapsed.TotalSeconds);
                clock.Restart();
                MonoBehaviour[] all = Behaviours();
                foreach (MonoBehaviour b in all.Where(b => !b.started))
                {
                    b.started = true;
                    IEnumerator routine = b.Send("Start") as IEnumerator;
                    if (routine != null)
                        b.StartCoroutine(routine);
                }
                Send(all, "Update");
                Step(false);
                Send(all, "LateUpdate");
                Step(true);
                coroutines.RemoveAll(c => c.done);
                frames++;
                if (quitting)
                {
                    Send(Behaviours(), "OnApplicationQuit");
                    if (quitting)
                        break;
                }
                int rest = (int)((frameTime - clock.Elapsed.TotalSeconds) * 1000);
                if (rest > 0)
                    Thread.Sleep(rest);
            }
            PlayerPrefs.Save();
            return frames;
        }

        static MonoBehaviour[] Behaviours()
        {
            return GameObject.live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToArray();
        }

        static void Send(MonoBehaviour[] all, string message)
        {
            foreach (MonoBehaviour b in all)
                if (b.isActiveAndEnabled)
                    b.Send(message);
        }

        static void Step(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
                c.Step(endOfFrame);
        }
    }

    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static int frameCount;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Fixed at 1 and cannot be set here, whereas in Unity timeScale is settable and scales
        /// both time and deltaTime.
        /// </summary>
        public static float timeScale { get { return 1f; } }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt;
            time += dt;
        }
    }
}

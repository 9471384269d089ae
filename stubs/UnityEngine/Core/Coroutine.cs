// Stand-ins for the engine's coroutine types: a Coroutine steps its IEnumerator frame by frame (PlayerLoop
// drives it); what it yields says when it goes on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // Waited on as an IEnumerator: it goes on while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    // Done once progress reaches 1; a scene load holds at 0.9 until its activation is allowed.
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation { get; set; } = true;
        public virtual float progress { get { return allowSceneActivation ? 1f : 0.9f; } }
        public bool isDone { get { return progress >= 1f; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly MonoBehaviour owner;
        internal bool done;
        Func<bool> ready = () => true;
        bool atEndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // Runs on, in the phase of the frame it waits for, until it yields something to wait on or ends.
        // A nested IEnumerator runs at once; an exception ends the coroutine and is logged.
        internal void Step(bool endOfFrame)
        {
            if (done || owner == null || !owner.gameObject.activeInHierarchy)
            {
                done = true;
                return;
            }
            if (endOfFrame != atEndOfFrame || !ready())
                return;
            try
            {
                while (stack.Count > 0 && !done)
                {
                    IEnumerator top = stack.Peek();
                    if (!top.MoveNext())
                    {
                        stack.Pop();
                        continue;
                    }
                    object y = top.Current;
                    if (y is IEnumerator)
                    {
                        stack.Push((IEnumerator)y);
                        continue;
                    }
                    atEndOfFrame = y is WaitForEndOfFrame;
                    ready = WaitFor(y);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            done = true;
        }

        static Func<bool> WaitFor(object y)
        {
            int frame = Time.frameCount;
            if (y is WaitForSeconds)
            {
                float until = Time.time + ((WaitForSeconds)y).seconds;
                return () => Time.time >= until;
            }
            if (y is Coroutine)
                return () => ((Coroutine)y).done;
            if (y is AsyncOperation)
                return () => ((AsyncOperation)y).isDone;
            if (y is WaitForEndOfFrame)
                return () => true;
            return () => Time.frameCount > frame;
        }
    }
}

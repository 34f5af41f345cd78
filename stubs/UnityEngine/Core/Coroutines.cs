// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction and the wait instructions, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal int stepFrame;
        internal bool done;
        internal bool endOfFrame;

        internal void Stop() { done = true; stack.Clear(); }

        // runs until the next yield that has to wait
        internal void Step()
        {
            waitingOn = null; endOfFrame = false;
            stepFrame = Time.frameCount;
            while (!done)
            {
                if (!Object.Alive(owner)) { Stop(); return; }
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, owner); Stop(); return; }
                if (done) return;
                if (!moved) { stack.Pop(); if (stack.Count == 0) { done = true; return; } continue; }
                object y = top.Current;
                if (y is CustomYieldInstruction cy) { if (!cy.keepWaiting) continue; waitingOn = cy; return; }
                if (y is IEnumerator e2) { stack.Push(e2); continue; }
                if (y is WaitForSeconds ws) { resumeAt = Time.time + ws.seconds; waitingOn = ws; return; }
                if (y is WaitForEndOfFrame) { endOfFrame = true; waitingOn = y; return; }
                // WaitForFixedUpdate falls here and resumes on the next frame like a null yield,
                // whereas Unity resumes it after the next physics step.
                waitingOn = y;   // null, Coroutine, AsyncOperation, WaitForFixedUpdate, anything else: checked each frame
                return;
            }
        }

        internal bool Ready()
        {
            if (done || endOfFrame) return false;
            object w = waitingOn;
            if (w == null) return Time.frameCount > stepFrame;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            if (w is WaitForSeconds) return Time.time >= resumeAt;
            if (w is Coroutine c) return c.done;
            if (w is AsyncOperation op) return op.isDone;
            return Time.frameCount > stepFrame;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float waitTime;
        float until = -1f;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < until) return true;
                until = -1f; return false;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;
        public bool isDone { get { return m_done; } }
    }
}

// Stand-in for Unity's coroutine yield types: UnityEngine.Coroutine, WaitForSeconds,
// WaitForEndOfFrame, AsyncOperation and CustomYieldInstruction. Engine.cs steps them each frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal int yieldFrame;
        internal float resumeTime;
        internal bool done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public class AsyncOperation
    {
        internal bool _isDone;
        internal float _progress;
        public bool allowSceneActivation { get; set; } = true;
        public float progress { get { return _progress; } }
        public virtual bool isDone { get { return _isDone; } }
    }

    /// <summary>
    /// Unlike Unity's, it does not implement IEnumerator; only keepWaiting is offered.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
}

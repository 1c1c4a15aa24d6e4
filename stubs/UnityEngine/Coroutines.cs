// Stand-in for the Unity engine (UnityEngine): coroutines, WaitForSeconds, AsyncOperation. Not the engine; a plain scheduler so the game's scripts run.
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
        internal readonly float _seconds;

        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    /// <summary>A running coroutine: a stack of nested enumerators, resumed once a frame when its wait is over.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        private static readonly List<Coroutine> _running = new List<Coroutine>();
        internal readonly MonoBehaviour _owner;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _wait;
        private int _readyFrame;
        private float _readyTime;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
            owner._coroutines.Add(this);
            _running.Add(this);
        }

        internal static void Tick()
        {
            foreach (Coroutine c in _running.ToArray())
                c.Advance();
        }

        internal static void Clear()
        {
            foreach (Coroutine c in _running.ToArray())
                c.Stop();
        }

        internal void Advance()
        {
            while (!_done)
            {
                if (Time.frameCount < _readyFrame || Time.time + 1e-5f < _readyTime)
                    return;
                if ((_wait is Coroutine c && !c._done) || (_wait is AsyncOperation op && !op.isDone))
                    return;
                IEnumerator top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (!moved)
                {
                    _stack.Pop();
                    if (_stack.Count == 0)
                        Stop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                // Any other yielded value, such as null, WaitForEndOfFrame or WaitForFixedUpdate,
                // resumes on the next frame's coroutine pass after Update. Unity resumes
                // WaitForEndOfFrame at the end of the same frame and WaitForFixedUpdate after the
                // next FixedUpdate.
                _wait = yielded;
                _readyFrame = Time.frameCount + 1;
                _readyTime = yielded is WaitForSeconds w ? Time.time + w._seconds : 0f;
                return;
            }
        }

        internal void Stop()
        {
            _done = true;
            _running.Remove(this);
            _owner._coroutines.Remove(this);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

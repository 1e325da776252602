// Stand-in for Unity's UnityEngine.Coroutine (not the real engine): a stack of enumerators resumed by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		#region Private fields

		private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		private object _wait;
		private float _waitUntil;
		private List<Coroutine> _waiters;

		#endregion

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner;
			Routine = routine;
			_stack.Push(routine);
		}

		#region Internal API

		internal MonoBehaviour Owner { get; }

		internal IEnumerator Routine { get; }

		internal bool Done { get; private set; }

		internal bool WaitsForEndOfFrame => _wait is WaitForEndOfFrame;

		internal void Stop()
		{
			Done = true;
			_stack.Clear();
		}

		internal void Resume(bool endOfFrame)
		{
			if (Done)
				return;
			if (Object.IsNull(Owner))
			{
				Stop();
				return;
			}
			if (!IsReady(endOfFrame))
				return;
			_wait = null;
			while (!Done)
			{
				IEnumerator top = _stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception exception)
				{
					Debug.LogException(exception, Owner);
					Stop();
					return;
				}
				if (Done)
					return;
				if (!moved)
				{
					_stack.Pop();
					if (_stack.Count == 0)
					{
						Stop();
						ResumeWaiters(endOfFrame);
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					_stack.Push(nested);
					continue;
				}
				SetWait(current);
				return;
			}
		}

		private void SetWait(object instruction)
		{
			_wait = instruction;
			if (instruction is WaitForSeconds seconds)
				_waitUntil = Time.time + seconds.Seconds;
			else if (instruction is Coroutine other && !other.Done && other != this)
				(other._waiters ??= new List<Coroutine>()).Add(this);
		}

		private void ResumeWaiters(bool endOfFrame)
		{
			List<Coroutine> waiters = _waiters;
			_waiters = null;
			if (waiters == null)
				return;
			foreach (Coroutine waiter in waiters)
			{
				if (waiter._wait == this)
					waiter.Resume(endOfFrame);
			}
		}

		private bool IsReady(bool endOfFrame)
		{
			switch (_wait)
			{
				case null:
					return !endOfFrame;
				case WaitForEndOfFrame _:
					return endOfFrame;
				case WaitForSeconds _:
					return !endOfFrame && Time.time >= _waitUntil;
				case Coroutine other:
					return other.Done || other == this;
				case AsyncOperation operation:
					return !endOfFrame && operation.isDone;
				default:
					return !endOfFrame;
			}
		}

		#endregion
	}
}

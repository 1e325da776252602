// Stand-in for Unity's UnityEngine.MonoBehaviour (not the real engine): messages found by name, coroutines run by EngineLoop.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		#region Life cycle state

		internal bool Registered;
		internal bool Awoken;
		internal bool Started;
		internal bool OnEnableCalled;

		internal void Register()
		{
			if (Registered)
				return;
			Registered = true;
			EngineLoop.Behaviours.Add(this);
			RefreshState();
		}

		internal void RefreshState()
		{
			if (!Registered || Destroyed)
				return;
			bool active = gameObject.activeInHierarchy;
			if (active && !Awoken)
			{
				Awoken = true;
				MessageCache.Call(this, "Awake");
				if (Destroyed)
					return;
				active = gameObject.activeInHierarchy;
			}
			bool shouldBeEnabled = active && enabled;
			if (shouldBeEnabled && !OnEnableCalled)
			{
				OnEnableCalled = true;
				MessageCache.Call(this, "OnEnable");
			}
			else if (!shouldBeEnabled && OnEnableCalled)
			{
				OnEnableCalled = false;
				MessageCache.Call(this, "OnDisable");
			}
		}

		internal void CallStart()
		{
			Started = true;
			if (MessageCache.Call(this, "Start") is IEnumerator routine)
				StartCoroutine(routine);
		}

		#endregion

		#region Coroutines

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (Destroyed || !Registered || !gameObject.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
				return null;
			}
			var coroutine = new Coroutine(this, routine);
			EngineLoop.Coroutines.Add(coroutine);
			coroutine.Resume(false);
			return coroutine;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine coroutine in EngineLoop.Coroutines.Where(c => c.Owner == (object)this && c.Routine == routine).ToArray())
				coroutine.Stop();
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.Owner == (object)this)
				routine.Stop();
		}

		public void StopAllCoroutines()
		{
			// Pending Invoke and InvokeRepeating calls run as coroutines of this behaviour in this
			// stub, so this also cancels them, unlike Unity, where only CancelInvoke does.
			foreach (Coroutine coroutine in EngineLoop.Coroutines.Where(c => c.Owner == (object)this).ToArray())
				coroutine.Stop();
		}

		#endregion

		#region Invoke

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			StartCoroutine(InvokeRoutine(methodName, time, repeatRate));
		}

		public void CancelInvoke() => StopInvokes(null);

		public void CancelInvoke(string methodName) => StopInvokes(methodName);

		public bool IsInvoking(string methodName) => EngineLoop.Coroutines.Any(c => c.Owner == (object)this && c.Routine is InvokeState s && s.Method == methodName && !c.Done);

		private void StopInvokes(string methodName)
		{
			foreach (Coroutine coroutine in EngineLoop.Coroutines.Where(c => c.Owner == (object)this && c.Routine is InvokeState s && (methodName == null || s.Method == methodName)).ToArray())
				coroutine.Stop();
		}

		private IEnumerator InvokeRoutine(string methodName, float time, float repeatRate) => new InvokeState(this, methodName, time, repeatRate);

		private sealed class InvokeState : IEnumerator
		{
			private readonly MonoBehaviour _owner;
			private readonly float _delay;
			private readonly float _repeatRate;
			private bool _waited;

			public InvokeState(MonoBehaviour owner, string method, float delay, float repeatRate)
			{
				_owner = owner;
				Method = method;
				_delay = delay;
				_repeatRate = repeatRate;
			}

			public string Method { get; }

			public object Current { get; private set; }

			public bool MoveNext()
			{
				if (!_waited)
				{
					_waited = true;
					Current = new WaitForSeconds(_delay);
					return true;
				}
				MessageCache.Call(_owner, Method);
				Current = new WaitForSeconds(_repeatRate);
				return _repeatRate > 0f;
			}

			public void Reset()
			{
			}
		}

		#endregion

		public static void print(object message) => Debug.Log(message);
	}
}

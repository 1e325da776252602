// Stand-in for Unity's UnityEngine.AsyncOperation (not the real engine): stepped once a frame by EngineLoop until done.
using System;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		private Action<AsyncOperation> _completed;

		public AsyncOperation()
		{
			EngineLoop.Operations.Add(this);
		}

		public bool isDone { get; private set; }

		public float progress { get; protected internal set; }

		public bool allowSceneActivation { get; set; } = true;

		public int priority { get; set; }

		public event Action<AsyncOperation> completed
		{
			add
			{
				if (isDone)
					value?.Invoke(this);
				else
					_completed += value;
			}
			remove => _completed -= value;
		}

		protected internal virtual void Step()
		{
		}

		protected internal void Finish()
		{
			if (isDone)
				return;
			progress = 1f;
			isDone = true;
			Action<AsyncOperation> handlers = _completed;
			_completed = null;
			handlers?.Invoke(this);
		}
	}
}

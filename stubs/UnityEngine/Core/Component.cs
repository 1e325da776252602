// Stand-in for Unity's UnityEngine.Component (not the real engine).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		private GameObject _gameObject;

		internal void AttachTo(GameObject owner) => _gameObject = owner;

		public GameObject gameObject => _gameObject;

		public Transform transform => _gameObject?.transform;

		public override string name
		{
			get => _gameObject != null ? _gameObject.name : base.name;
			set
			{
				if (_gameObject != null)
					_gameObject.name = value;
				else
					base.name = value;
			}
		}

		public string tag
		{
			get => _gameObject.tag;
			set => _gameObject.tag = value;
		}

		public bool CompareTag(string tag) => _gameObject.CompareTag(tag);

		public T GetComponent<T>() => _gameObject.GetComponent<T>();

		public Component GetComponent(Type type) => _gameObject.GetComponent(type);

		public bool TryGetComponent<T>(out T component) => _gameObject.TryGetComponent(out component);

		public T[] GetComponents<T>() => _gameObject.GetComponents<T>();

		public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();

		public T GetComponentInChildren<T>(bool includeInactive) => _gameObject.GetComponentInChildren<T>(includeInactive);

		public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>();

		public T[] GetComponentsInChildren<T>(bool includeInactive) => _gameObject.GetComponentsInChildren<T>(includeInactive);

		public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();

		public T[] GetComponentsInParent<T>(bool includeInactive = false) => _gameObject.GetComponentsInParent<T>(includeInactive);

		public void SendMessage(string methodName) => _gameObject.SendMessage(methodName);

		public void SendMessage(string methodName, object value) => _gameObject.SendMessage(methodName, value);

		public void SendMessage(string methodName, object value, SendMessageOptions options) => _gameObject.SendMessage(methodName, value, options);

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => _gameObject.BroadcastMessage(methodName, value, options);
	}
}

// Stand-in for Unity's UnityEngine.Transform (not the real engine): a parent/child tree with local position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		#region Private fields

		private readonly List<Transform> _children = new List<Transform>();
		private Transform _parent;
		private Vector3 _localPosition;
		private Quaternion _localRotation = Quaternion.identity;
		private Vector3 _localScale = Vector3.one;

		#endregion

		protected internal Transform()
		{
		}

		#region Hierarchy

		public Transform parent
		{
			get => _parent;
			set => SetParent(value, true);
		}

		public Transform root => _parent == null ? this : _parent.root;

		public int childCount => _children.Count;

		public Transform GetChild(int index) => _children[index];

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == _parent)
				return;
			for (Transform t = parent; t != null; t = t._parent)
			{
				if (t == this)
					return;
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			_parent?._children.Remove(this);
			_parent = Object.IsNull(parent) ? null : parent;
			_parent?._children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
				_localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			if (_parent != null && _parent.gameObject.SceneData != gameObject.SceneData && _parent.gameObject.InScene)
				SceneManagement.SceneManager.MoveHierarchy(gameObject, _parent.gameObject.SceneData);
			if (gameObject.InScene)
			{
				foreach (Transform t in SelfAndDescendants())
				{
					foreach (Component component in t.gameObject.Components.ToArray())
						(component as MonoBehaviour)?.RefreshState();
				}
			}
		}

		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current._children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t._parent)
			{
				if (t == parent)
					return true;
			}
			return false;
		}

		/// <summary>
		/// A root Transform reports sibling index 0 and keeps its place on SetSiblingIndex, whereas
		/// Unity orders root objects within their scene.
		/// </summary>
		public int GetSiblingIndex() => _parent == null ? 0 : _parent._children.IndexOf(this);

		public void SetSiblingIndex(int index)
		{
			if (_parent == null)
				return;
			_parent._children.Remove(this);
			_parent._children.Insert(Mathf.Clamp(index, 0, _parent._children.Count), this);
		}

		public void SetAsFirstSibling() => SetSiblingIndex(0);

		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		public void DetachChildren()
		{
			foreach (Transform child in _children.ToArray())
				child.SetParent(null, true);
		}

		public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

		internal IEnumerable<Transform> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform child in _children.ToArray())
			{
				foreach (Transform t in child.SelfAndDescendants())
					yield return t;
			}
		}

		internal void DetachFromParent()
		{
			_parent?._children.Remove(this);
			_parent = null;
		}

		internal void ReplaceWith(Transform other)
		{
			other._parent = _parent;
			if (_parent != null)
				_parent._children[_parent._children.IndexOf(this)] = other;
			foreach (Transform child in _children)
			{
				child._parent = other;
				other._children.Add(child);
			}
			_children.Clear();
			_parent = null;
		}

		internal virtual void CopyFrom(Transform source)
		{
			_localPosition = source._localPosition;
			_localRotation = source._localRotation;
			_localScale = source._localScale;
		}

		#endregion

		#region Space

		public Vector3 localPosition
		{
			get => _localPosition;
			set => _localPosition = value;
		}

		public Quaternion localRotation
		{
			get => _localRotation;
			set => _localRotation = Quaternion.Normalize(value);
		}

		public Vector3 localScale
		{
			get => _localScale;
			set => _localScale = value;
		}

		public Vector3 position
		{
			get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
			set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
			set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}

		/// <summary>
		/// Multiplies scales axis by axis and ignores parent rotation, whereas Unity derives
		/// lossyScale from the full matrix, so the two differ under a rotated parent with
		/// non-uniform scale.
		/// </summary>
		public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Vector3 localEulerAngles
		{
			get => _localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler(value);
		}

		public Vector3 forward
		{
			get => rotation * Vector3.forward;
			set => rotation = Quaternion.LookRotation(value);
		}

		public Vector3 right
		{
			get => rotation * Vector3.right;
			set => rotation = Quaternion.FromToRotation(Vector3.right, value);
		}

		public Vector3 up
		{
			get => rotation * Vector3.up;
			set => rotation = Quaternion.FromToRotation(Vector3.up, value);
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 local = _localRotation * Vector3.Scale(_localScale, position) + _localPosition;
			return _parent == null ? local : _parent.TransformPoint(local);
		}

		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 local = _parent == null ? position : _parent.InverseTransformPoint(position);
			local = Quaternion.Inverse(_localRotation) * (local - _localPosition);
			return new Vector3(Divide(local.x, _localScale.x), Divide(local.y, _localScale.y), Divide(local.z, _localScale.z));
		}

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

		public Vector3 TransformVector(Vector3 vector) => TransformPoint(vector) - TransformPoint(Vector3.zero);

		public Vector3 InverseTransformVector(Vector3 vector) => InverseTransformPoint(vector) - InverseTransformPoint(Vector3.zero);

		public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
		{
			this.position = position;
			this.rotation = rotation;
		}

		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);

		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 1e-12f)
				rotation = Quaternion.LookRotation(direction, worldUp);
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion delta = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
				localRotation = _localRotation * delta;
			else
				rotation = delta * rotation;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self)
				localRotation = _localRotation * Quaternion.AngleAxis(angle, axis);
			else
				rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion delta = Quaternion.AngleAxis(angle, axis);
			position = point + delta * (position - point);
			rotation = delta * rotation;
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}

		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);

		private static float Divide(float value, float by) => by == 0f ? 0f : value / by;

		#endregion
	}
}

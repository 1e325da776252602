/*
 * Rotates a transform about one axis within a clamp range while keeping the angles about the other
 * axes fixed. UpdateAngles splits the current Euler angles into the part along the axis and the
 * rest, clamps the former and writes the rotation back. Rotate then adds to the stored angle and
 * returns the new rotation without applying it, so the caller must assign it.
 */
using UnityEngine;

namespace Unity.Components
{
	public class TransformRotator
	{
		#region Private fields

		private readonly Transform _transform;
		private readonly Vector3 _axis;
		private readonly bool _isLocal;

		private float _minAngle = -180f;
		private float _maxAngle = 180f;
		private float _angle;
		private Vector3 _otherAngles;

		#endregion

		#region Public constructors

		public TransformRotator(Transform transform, Vector3 axis, bool isLocal)
		{
			_transform = transform;
			// Normalized so the dot product below yields the angle itself rather than a scaled
			// one.
			_axis = axis.normalized;
			_isLocal = isLocal;

			UpdateAngles();
		}

		#endregion

		#region Public methods

		public virtual void SetClamp(float minAngle, float maxAngle)
		{
			_minAngle = minAngle;
			_maxAngle = maxAngle;
		}

		public virtual Quaternion Rotate(float deltaAngle)
		{
			_angle = Mathf.Clamp(_angle + deltaAngle, _minAngle, _maxAngle);
			return GetRotation();
		}

		public virtual void UpdateAngles()
		{
			var eulerAngles = _isLocal ? _transform.localEulerAngles : _transform.eulerAngles;
			var signedAngles = new Vector3(ToSigned(eulerAngles.x), ToSigned(eulerAngles.y), ToSigned(eulerAngles.z));
			var axisAngle = Vector3.Dot(signedAngles, _axis);

			_otherAngles = signedAngles - _axis * axisAngle;
			_angle = Mathf.Clamp(axisAngle, _minAngle, _maxAngle);

			if (_isLocal)
				_transform.localRotation = GetRotation();
			else
				_transform.rotation = GetRotation();
		}

		#endregion

		#region Private methods

		private Quaternion GetRotation()
		{
			return Quaternion.Euler(_otherAngles + _axis * _angle);
		}

		private static float ToSigned(float angle)
		{
			angle %= 360f;
			// Example: 270 becomes -90 and -200 becomes 160.
			return angle > 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
		}

		#endregion
	}
}

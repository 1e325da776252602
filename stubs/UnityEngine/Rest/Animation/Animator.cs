// Stand-in for Unity's UnityEngine.Animator (not the real engine): keeps parameters, states and IK goals, plays nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		#region Private fields

		private readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
		private readonly Dictionary<int, int> _integers = new Dictionary<int, int>();
		private readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
		private readonly Dictionary<int, float> _layerWeights = new Dictionary<int, float>();
		private readonly Dictionary<AvatarIKGoal, Vector3> _ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
		private readonly Dictionary<AvatarIKGoal, Quaternion> _ikRotations = new Dictionary<AvatarIKGoal, Quaternion>();
		private readonly Dictionary<AvatarIKGoal, float> _ikPositionWeights = new Dictionary<AvatarIKGoal, float>();
		private readonly Dictionary<AvatarIKGoal, float> _ikRotationWeights = new Dictionary<AvatarIKGoal, float>();
		private readonly Dictionary<int, string> _states = new Dictionary<int, string>();
		private Vector3 _lookAtPosition;
		private float _lookAtWeight;

		#endregion

		#region Public properties

		public float speed { get; set; } = 1f;

		public bool applyRootMotion { get; set; }

		#endregion

		#region Parameters

		public static int StringToHash(string name)
		{
			unchecked
			{
				// FNV-1a over the UTF-16 chars, so ids need not equal Unity's own hashes and
				// should only be compared with ids made here.
				uint hash = 2166136261;
				foreach (char c in name ?? string.Empty)
					hash = (hash ^ c) * 16777619;
				return (int)hash;
			}
		}

		/// <summary>
		/// Any name is stored, declared or not, whereas Unity sets only parameters the controller
		/// defines and warns otherwise.
		/// </summary>
		public void SetFloat(string name, float value) => _floats[StringToHash(name)] = value;

		public void SetFloat(int id, float value) => _floats[id] = value;

		public float GetFloat(string name) => GetFloat(StringToHash(name));

		public float GetFloat(int id) => _floats.TryGetValue(id, out var value) ? value : 0f;

		public void SetInteger(string name, int value) => _integers[StringToHash(name)] = value;

		public void SetInteger(int id, int value) => _integers[id] = value;

		public int GetInteger(string name) => GetInteger(StringToHash(name));

		public int GetInteger(int id) => _integers.TryGetValue(id, out var value) ? value : 0;

		public void SetBool(string name, bool value) => _bools[StringToHash(name)] = value;

		public void SetBool(int id, bool value) => _bools[id] = value;

		public bool GetBool(string name) => GetBool(StringToHash(name));

		public bool GetBool(int id) => _bools.TryGetValue(id, out var value) && value;

		/// <summary>
		/// Triggers share the bool table and stay set until ResetTrigger, because no transition
		/// consumes them here.
		/// </summary>
		public void SetTrigger(string name) => _bools[StringToHash(name)] = true;

		public void SetTrigger(int id) => _bools[id] = true;

		public void ResetTrigger(string name) => _bools[StringToHash(name)] = false;

		public void ResetTrigger(int id) => _bools[id] = false;

		#endregion

		#region States and layers

		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			// Only the state name is stored, so normalizedTime is ignored and nothing animates.
			_states[layer < 0 ? 0 : layer] = stateName;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(_states.TryGetValue(layerIndex, out var state) ? state : string.Empty);
		}

		public void Rebind()
		{
			_floats.Clear();
			_integers.Clear();
			_bools.Clear();
			_states.Clear();
		}

		public void SetLayerWeight(int layerIndex, float weight) => _layerWeights[layerIndex] = weight;

		public float GetLayerWeight(int layerIndex) => _layerWeights.TryGetValue(layerIndex, out var weight) ? weight : layerIndex == 0 ? 1f : 0f;

		#endregion

		#region IK

		// A humanoid bone is a child transform named after the bone, made on first request.
		public Transform GetBoneTransform(HumanBodyBones humanBoneId)
		{
			string name = humanBoneId.ToString();
			var bone = transform.Find(name);
			if (bone != null)
				return bone;

			bone = new GameObject(name).transform;
			bone.SetParent(transform);
			bone.localPosition = Vector3.zero;
			bone.localRotation = Quaternion.identity;
			return bone;
		}

		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => _ikPositions[goal] = goalPosition;

		public Vector3 GetIKPosition(AvatarIKGoal goal) => _ikPositions.TryGetValue(goal, out var value) ? value : Vector3.zero;

		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => _ikRotations[goal] = goalRotation;

		public Quaternion GetIKRotation(AvatarIKGoal goal) => _ikRotations.TryGetValue(goal, out var value) ? value : Quaternion.identity;

		public void SetIKPositionWeight(AvatarIKGoal goal, float value) => _ikPositionWeights[goal] = value;

		public float GetIKPositionWeight(AvatarIKGoal goal) => _ikPositionWeights.TryGetValue(goal, out var value) ? value : 0f;

		public void SetIKRotationWeight(AvatarIKGoal goal, float value) => _ikRotationWeights[goal] = value;

		public float GetIKRotationWeight(AvatarIKGoal goal) => _ikRotationWeights.TryGetValue(goal, out var value) ? value : 0f;

		public void SetLookAtPosition(Vector3 lookAtPosition) => _lookAtPosition = lookAtPosition;

		public void SetLookAtWeight(float weight, float bodyWeight = 0f, float headWeight = 1f, float eyesWeight = 0f, float clampWeight = 0.5f)
		{
			// Only the overall weight is kept, and the body, head, eyes and clamp weights are
			// ignored.
			_lookAtWeight = weight;
		}

		#endregion
	}
}

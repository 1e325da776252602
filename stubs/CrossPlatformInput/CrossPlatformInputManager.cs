// Stand-in for Standard Assets' CrossPlatformInputManager (not the real library): the mobile input's virtual axes, set by the game's sticks or by a caller.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static partial class CrossPlatformInputManager
	{
		#region Private fields

		private static readonly Dictionary<string, VirtualAxis> VirtualAxes = new Dictionary<string, VirtualAxis>();
		private static readonly HashSet<string> ImplicitAxes = new HashSet<string>();

		#endregion

		#region Public methods

		public static void RegisterVirtualAxis(VirtualAxis axis)
		{
			// An axis made implicitly by GetAxis or SetAxis is replaced here without error; the
			// Standard Assets class logs an error for any name already registered.
			if (VirtualAxes.ContainsKey(axis.name) && !ImplicitAxes.Contains(axis.name))
			{
				Debug.LogError("There is already a virtual axis named " + axis.name + " registered.");
				return;
			}

			ImplicitAxes.Remove(axis.name);
			VirtualAxes[axis.name] = axis;
		}

		public static void UnRegisterVirtualAxis(string name)
		{
			if (name == null)
				throw new ArgumentNullException(nameof(name));

			VirtualAxes.Remove(name);
			ImplicitAxes.Remove(name);
		}

		public static bool AxisExists(string name)
		{
			return VirtualAxes.ContainsKey(name);
		}

		public static float GetAxis(string name)
		{
			return GetOrAddAxis(name).GetValue;
		}

		public static float GetAxisRaw(string name)
		{
			return GetOrAddAxis(name).GetValueRaw;
		}

		public static void SetAxis(string name, float value)
		{
			GetOrAddAxis(name).Update(value);
		}

		#endregion

		#region Private methods

		private static VirtualAxis GetOrAddAxis(string name)
		{
			if (!VirtualAxes.TryGetValue(name, out var axis))
			{
				axis = new VirtualAxis(name);
				VirtualAxes.Add(name, axis);
				ImplicitAxes.Add(name);
			}

			return axis;
		}

		#endregion
	}
}

/*
 * Disposable event hub keyed by logic-unit struct values. Listeners are added per unit for object,
 * Vector2 or Vector3 payloads, and the InvokeEvent overloads fire a unit either with no payload or
 * with one of those payloads; OnDispose is raised on disposal.
 */
using System;
using UnityEngine;

namespace Engine.LBV.Interfaces
{
	public interface IBinder<TLogicUnit> : IDisposable
		where TLogicUnit : struct
	{
		#region Events

		event Action OnDispose;

		#endregion

		#region Methods

		void AddListenerObject(TLogicUnit logicUnit, Action<object> action);

		void AddListenerVector2(TLogicUnit logicUnit, Action<Vector2> vector2);

		void AddListenerVector3(TLogicUnit logicUnit, Action<Vector3> vector3);

		void InvokeEvent(TLogicUnit logicUnit);

		void InvokeEvent(TLogicUnit logicUnit, object someObject);

		void InvokeEvent(TLogicUnit logicUnit, Vector2 vector2);

		void InvokeEvent(TLogicUnit logicUnit, Vector3 vector3);

		#endregion
	}
}

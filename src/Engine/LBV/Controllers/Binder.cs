/*
 * Binder relays typed events for one side of a logic/view pair through six delegates supplied by
 * its creator. Three of them register a listener for a unit key, one each for object, Vector2 and
 * Vector3 payloads, and three fire the event for a key. Whichever delegate is null turns the
 * matching call into a silent no-op. Dispose raises OnDispose once and then drops all its
 * subscribers.
 */
using System;
using Engine.LBV.Interfaces;
using UnityEngine;

namespace Engine.LBV.Controllers
{
	public class Binder<TLogicUnit> : IBinder<TLogicUnit>
		where TLogicUnit : struct
	{
		#region Private fields

		private readonly Action<TLogicUnit, Action<object>> _registerActions;
		private readonly Action<TLogicUnit, object> _invokeActions;

		private readonly Action<TLogicUnit, Action<Vector2>> _registerVectorActions;
		private readonly Action<TLogicUnit, Vector2> _invokeVectorActions;

		private readonly Action<TLogicUnit, Action<Vector3>> _registerVector3Actions;
		private readonly Action<TLogicUnit, Vector3> _invokeVector3Actions;

		#endregion

		#region Public constructors

		/// <summary>
		/// Delegates are stored as given, and which register delegate pairs with which invoke
		/// delegate is decided entirely by the caller.
		/// </summary>
		public Binder(Action<TLogicUnit, Action<object>> registerActions, Action<TLogicUnit, object> invokeActions, Action<TLogicUnit, Action<Vector2>> registerVectorActions, Action<TLogicUnit, Vector2> invokeVectorActions, Action<TLogicUnit, Action<Vector3>> registerVector3Actions, Action<TLogicUnit, Vector3> invokeVector3Actions)
		{
			_registerActions = registerActions;
			_registerVectorActions = registerVectorActions;
			_invokeActions = invokeActions;
			_invokeVectorActions = invokeVectorActions;
			_registerVector3Actions = registerVector3Actions;
			_invokeVector3Actions = invokeVector3Actions;
		}

		#endregion

		#region IBinder

		/// <summary>
		/// Raised by Dispose; BinderCreator subscribes here to clear the listener dictionaries that
		/// both binders share.
		/// </summary>
		public event Action OnDispose;

		#endregion

		#region IBinder

		public void AddListenerVector3(TLogicUnit logicUnit, Action<Vector3> vector3)
		{
			if (_registerVector3Actions == null)
				return;

			_registerVector3Actions(logicUnit, vector3);
		}

		public void AddListenerObject(TLogicUnit logicUnit, Action<object> action)
		{
			if (_registerActions == null)
				return;

			_registerActions(logicUnit, action);
		}

		public void AddListenerVector2(TLogicUnit logicUnit, Action<Vector2> vector2)
		{
			if (_registerVectorActions == null)
				return;

			_registerVectorActions(logicUnit, vector2);
		}

		public void InvokeEvent(TLogicUnit logicUnit)
		{
			// A bare null converts only to object, because Vector2 and Vector3 are structs, so
			// this call resolves to the object overload and listeners receive null.
			InvokeEvent(logicUnit, null);
		}

		public void InvokeEvent(TLogicUnit logicUnit, Vector3 vector3)
		{
			if (_invokeVector3Actions == null)
				return;

			_invokeVector3Actions(logicUnit, vector3);
		}

		public void InvokeEvent(TLogicUnit logicUnit, object someObject)
		{
			if (_invokeActions == null)
				return;

			_invokeActions(logicUnit, someObject);
		}

		public void InvokeEvent(TLogicUnit logicUnit, Vector2 vector2)
		{
			if (_invokeVectorActions == null)
				return;

			_invokeVectorActions(logicUnit, vector2);
		}

		public void Dispose()
		{
			if (OnDispose != null)
				OnDispose();

			// Subscribers are cleared after they run, so a second Dispose raises nothing.
			OnDispose = null;
		}

		#endregion
	}
}

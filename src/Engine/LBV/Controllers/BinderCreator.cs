/*
 * BinderCreator connects a logic object and a view through two cross-wired binders that share six
 * dictionaries, one for each payload type and direction. A listener added through one binder is
 * stored where the other binder's InvokeEvent looks, so the view fires events the logic listens
 * to, and the reverse. Both sides receive their binder through BinderInitialize, and disposing
 * either binder clears all six dictionaries for both.
 */
using System;
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using UnityEngine;

namespace Engine.LBV.Controllers
{
	public class BinderCreator<TLogicUnit> : IBinderCreator<TLogicUnit>
		where TLogicUnit : struct
	{
		#region IBinderCreator

		public IBinder<TLogicUnit> ViewBinder { get; }
		public IBinder<TLogicUnit> LogicBinder { get; }

		#endregion

		#region Public constructors

		public BinderCreator(ILogic<TLogicUnit> logic, IView<TLogicUnit> view)
		{
			if (view == null)
				throw new Exception($"Error. View for logicUnit: {typeof(TLogicUnit)} - is nullable.");

			// Listeners registered through ViewBinder land in the logic dictionaries and are fired
			// by LogicBinder. Listeners registered through LogicBinder land in the view
			// dictionaries and are fired by ViewBinder.
			var logicActions = new Dictionary<TLogicUnit, Action<object>>();
			var viewActions = new Dictionary<TLogicUnit, Action<object>>();

			var logicVectorActions = new Dictionary<TLogicUnit, Action<Vector2>>();
			var viewVectorActions = new Dictionary<TLogicUnit, Action<Vector2>>();

			var logicVector3Actions = new Dictionary<TLogicUnit, Action<Vector3>>();
			var viewVector3Actions = new Dictionary<TLogicUnit, Action<Vector3>>();

			// Example: the view calls ViewBinder.AddListenerVector2(unit, a), which stores a in
			// logicVectorActions; later the logic calls LogicBinder.InvokeEvent(unit, v), which
			// looks in logicVectorActions and runs a(v).
			ViewBinder = new Binder<TLogicUnit>(
				(logicUnit, action) => 
					RegisterAction(logicUnit, action, logicActions), 
				(viewUnit, someObject) => 
					InvokeAction(viewUnit, someObject, viewActions),
				(logicUnit, action) => 
					RegisterVectorAction(logicUnit, action, logicVectorActions), 
				(viewUnit, vector) => 
					InvokeVectorAction(viewUnit, vector, viewVectorActions),
				(logicUnit, action) => 
					RegisterVector3Action(logicUnit, action, logicVector3Actions), 
				(viewUnit, vector) =>
					InvokeVector3Action(viewUnit, vector, viewVector3Actions));

			LogicBinder = new Binder<TLogicUnit>(
				(logicUnit, action) =>
					RegisterAction(logicUnit, action, viewActions),
				(viewUnit, someObject) =>
					InvokeAction(viewUnit, someObject, logicActions),
				(logicUinit, action) =>
					RegisterVectorAction(logicUinit, action, viewVectorActions),
				(viewUnit, vector) =>
					InvokeVectorAction(viewUnit, vector, logicVectorActions),
				(logicUnit, action) =>
					RegisterVector3Action(logicUnit, action, viewVector3Actions),
				(viewUnit, vector) =>
					InvokeVector3Action(viewUnit, vector, logicVector3Actions));

			// The view is initialized before the logic, so an event the view fires during its own
			// BinderInitialize finds no logic listeners yet and only logs a warning.
			view.BinderInitialize(ViewBinder);
			logic.BinderInitialize(LogicBinder);

			var disposeActions =
				new Action(() =>
				{
					logicActions.Clear();
					viewActions.Clear();

					logicVectorActions.Clear();
					viewVectorActions.Clear();

					logicVector3Actions.Clear();
					viewVector3Actions.Clear();
				});

			// The same handler is attached to both binders, so disposing either one empties every
			// dictionary, and later invokes on either binder only log warnings until listeners are
			// added again.
			ViewBinder.OnDispose += disposeActions;
			LogicBinder.OnDispose += disposeActions;
		}

		#endregion

		#region Private methods

		private void RegisterAction(TLogicUnit logicUnit, Action<object> action, IDictionary<TLogicUnit, Action<object>> storage)
		{
			// Object listeners overwrite, so registering the same unit twice keeps only the latest
			// action, whereas the Vector2 and Vector3 paths throw on a duplicate.
			storage[logicUnit] = action;
		}

		private void InvokeAction(TLogicUnit logicUnit, object someObject, IDictionary<TLogicUnit, Action<object>> storage)
		{
			if (storage.ContainsKey(logicUnit))
			{
				storage[logicUnit](someObject);
			}
			else
			{
				// A missing listener is logged as a warning instead of thrown, so firing an event
				// that nobody listens to is allowed.
				Debug.LogWarning($"Warning. Action with Object for {logicUnit} does not exist");
			}
		}

		private void RegisterVectorAction(TLogicUnit logicUnit, Action<Vector2> action,
			IDictionary<TLogicUnit, Action<Vector2>> storage)
		{
			if (storage.ContainsKey(logicUnit))
				throw new Exception($"Error. Action for logicUnit: {logicUnit} already exists");

			storage.Add(logicUnit, action);
		}

		private void InvokeVectorAction(TLogicUnit logicUnit, Vector2 vector, IDictionary<TLogicUnit, Action<Vector2>> storage)
		{
			if (storage.ContainsKey(logicUnit))
			{
				storage[logicUnit](vector);
			}
			else
			{
				Debug.LogWarning($"Warning. Action with Vector2 for {logicUnit} does not exist");
			}
		}

		private void RegisterVector3Action(TLogicUnit logicUnit, Action<Vector3> action,
			IDictionary<TLogicUnit, Action<Vector3>> storage)
		{
			if (storage.ContainsKey(logicUnit))
				throw new Exception($"Error. Action for logicUnit: {logicUnit} already exists");

			storage.Add(logicUnit, action);
		}

		private void InvokeVector3Action(TLogicUnit logicUnit, Vector3 vector, IDictionary<TLogicUnit, Action<Vector3>> storage)
		{
			if (storage.ContainsKey(logicUnit))
			{
				storage[logicUnit](vector);
			}
			else
			{
				Debug.LogWarning($"Warning. Action with Vector3 for {logicUnit} does not exist");
			}
		}

		#endregion
	}
}

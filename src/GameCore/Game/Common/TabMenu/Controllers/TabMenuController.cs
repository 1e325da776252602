/*
 * Connects the tab view to code that reacts to tab changes. OpenTab sends a request to the view
 * through the binder. The view reports each switch on OnChangeTab, and that type is passed to
 * every subscribed callback in the order they were added.
 */
using System;
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.TabMenu.Enums;
using GameCore.Game.Common.TabMenu.Interfaces;

namespace GameCore.Game.Common.TabMenu.Controllers
{
	public class TabMenuController : ITabMenuController, ILogic<ETabMenuLogicUnit>
	{
		private IBinder<ETabMenuLogicUnit> _binder;

		private readonly IList<Action<EGameTabType>> _onChangeActions;

		public TabMenuController()
		{
			_onChangeActions = new List<Action<EGameTabType>>();
		}

		public void BinderInitialize(IBinder<ETabMenuLogicUnit> binder)
		{
			_binder = binder;
			
			_binder.AddListenerObject(ETabMenuLogicUnit.OnChangeTab, OnChangeTab);
		}

		public void OpenTab(EGameTabType windowType)
		{
			_binder.InvokeEvent(ETabMenuLogicUnit.OpenTab, windowType);
		}

		public void SubscribeOnChangeTab(Action<EGameTabType> onChange)
		{
			// Duplicates are ignored; delegates compare equal when target and method match, so one
			// instance method subscribes once.
			if (!_onChangeActions.Contains(onChange))
			{
				_onChangeActions.Add(onChange);
			}
		}

		public void UnSubscribeOnChangeTab(Action<EGameTabType> onChange)
		{
			if (_onChangeActions.Contains(onChange))
			{
				_onChangeActions.Remove(onChange);
			}
		}

		private void OnChangeTab(object someObject)
		{
			// Unboxing cast, so the payload must be a boxed EGameTabType.
			var tabType = (EGameTabType) someObject;
			
			// A callback that subscribes or unsubscribes during this loop changes the list while
			// it is being enumerated.
			foreach (var onChangeAction in _onChangeActions)
			{
				onChangeAction?.Invoke(tabType);
			}
		}
	}
}

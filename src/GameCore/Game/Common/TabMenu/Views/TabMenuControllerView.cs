/*
 * Scene view for a tabbed menu. A button click and an OpenTab request both activate the windows
 * whose type matches, hide the rest and raise OnChangeTab with that type. The TabMenuController
 * turns OnChangeTab into subscriber callbacks.
 */
using System;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.TabMenu.Controllers;
using GameCore.Game.Common.TabMenu.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Common.TabMenu.Views
{
	/// <summary>
	/// Serializable so the inspector can fill tabInfos; each entry pairs a button and a window with
	/// a tab type.
	/// </summary>
	[Serializable]
	public class TabInfo
	{
		public Button Button;
		public EGameTabType WindowType;
		public GameObject Window;
	}

	public class TabMenuControllerView : MonoBehaviour, IView<ETabMenuLogicUnit>
	{
		#region Component Members
        
		[SerializeField]
		private TabInfo[] tabInfos;

		#endregion
		
		private IBinder<ETabMenuLogicUnit> _binder;

		public void BinderInitialize(IBinder<ETabMenuLogicUnit> binder)
		{
			_binder = binder;
			
			_binder.AddListenerObject(ETabMenuLogicUnit.OpenTab, OpenTab);
			foreach (var tabInfo in tabInfos)
			{
				// The foreach variable is captured per iteration, so each button's handler keeps
				// its own tabInfo.
				tabInfo.Button.onClick.AddListener(() =>
				{
					foreach (var tab in tabInfos)
					{
						tab.Window.SetActive(tab.WindowType == tabInfo.WindowType);

						// OnChangeTab fires once for each entry that matches, so two entries with
						// the same type raise it twice.
						if (tab.WindowType == tabInfo.WindowType)
						{
							_binder.InvokeEvent(ETabMenuLogicUnit.OnChangeTab, tabInfo.WindowType);
						}
					}
				});
			}
		}

		private void OpenTab(object someObject)
		{
			var tabType = (EGameTabType) someObject;

			foreach (var tabInfo in tabInfos)
			{
				// If no entry matches tabType, every window is hidden and no event is raised.
				tabInfo.Window.SetActive(tabInfo.WindowType == tabType);

				if (tabInfo.WindowType == tabType)
				{
					_binder.InvokeEvent(ETabMenuLogicUnit.OnChangeTab, tabType);
				}
			}
		}

		public void OnDestroy()
		{
			if (_binder == null)
			{
				return;
			}

			_binder.Dispose();
		}
	}
}

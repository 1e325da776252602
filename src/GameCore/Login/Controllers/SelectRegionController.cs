/*
 * Drives the region picker on the login screen. It fills the list with one row per region,
 * connects to the name server on the first CustomUpdate, and after connecting refreshes the row
 * pings every 3 seconds through a coroutine. Login stays Blocked until the connection succeeds,
 * then advances to Normal and shows the current region. Dispose stops the refresh loop.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.StateController.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Login.Enums;
using GameCore.Login.Interfaces;
using General.SettingsWindow.Views;
using Network.Interfaces;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GameCore.Login.Controllers
{
	public class SelectRegionController<TRegion> : ISelectRegionController<TRegion> where TRegion : struct
	{
		private readonly IDictionary<TRegion, SelectRegionRowView> _regionRowViews;
		private readonly INetworkConnector _networkConnector;
		private readonly INetworkPingProvider<TRegion> _networkPingProvider;
		private readonly IStateController<ELoginState> _stateController;
		private readonly IUnityAPI _unityApi;
		private readonly IUnityResourceProvider _resourceProvider;

		private bool _regionsSelectListState;
		/// <summary>
		/// Cleared by Dispose; both the coroutine loop and late ping callbacks check it.
		/// </summary>
		private bool _updatePings = true;
		/// <summary>
		/// True arms one connection attempt on the next CustomUpdate; the failure handler sets it
		/// again, so a failed connect is retried on a following CustomUpdate.
		/// </summary>
		private bool _tryConnect = true;

		private TRegion _currentRegion;
		private TRegion[] _regions;
		
		private IEnumerator _updatePingCourotine;
		private IBinder<ESelectRegionLogicUnit> _binder;

		public SelectRegionController
		(
			IUnityResourceProvider resourceProvider, 
			INetworkPingProvider<TRegion> networkPingProvider,
			INetworkConnector networkConnector, 
			IStateController<ELoginState> stateController, 
			IUnityAPI unityApi
		)
		{
			_networkConnector = networkConnector;
			_networkPingProvider = networkPingProvider;
			_resourceProvider = resourceProvider;
			_stateController = stateController;
			_unityApi = unityApi;

			_regionRowViews = new Dictionary<TRegion, SelectRegionRowView>();
		}
		
		public TRegion SelectedRegion { get; private set; }
		
		private const string RegionRowView = "Login/RegionRow";

		private string CurrentRegionString => SelectedRegion.ToString().ToUpper();

		public void BinderInitialize(IBinder<ESelectRegionLogicUnit> binder)
		{
			_binder = binder;
			
			_binder.AddListenerObject(ESelectRegionLogicUnit.ListButtonPressed, ListButtonPressed);
		}

		private void ListButtonPressed(object someObject)
		{
			_regionsSelectListState = !_regionsSelectListState;
			_binder.InvokeEvent(ESelectRegionLogicUnit.SwitchListState, _regionsSelectListState);
		}

		/// <summary>
		/// Needs BinderInitialize first. Rows start at ping 0 until the first measurement. A
		/// repeated region replaces its dictionary entry, so only its last row receives ping
		/// updates.
		/// </summary>
		public void InitializeRegions(TRegion[] regions, TRegion currentRegion)
		{
			_regions = regions;
			_currentRegion = currentRegion;

			_stateController.Advance(ELoginState.Blocked);

			_binder.InvokeEvent(ESelectRegionLogicUnit.DrawCurrentRegion);

			foreach (var region in regions)
			{
				var row = CreateRegionRow();
				row.SetSelectCallback(() => SelectRegion(region));
				row.SetPing(0);

				_regionRowViews[region] = row;
				
				_binder.InvokeEvent(ESelectRegionLogicUnit.AttachRegionRow, row.transform);
			}
		}

		private void UpdatePings()
		{
			_networkPingProvider.GetPings(_regions, regionPings =>
			{
				// Results that arrive after Dispose are ignored.
				if (!_updatePings) return;

				if (regionPings != null)
				{
					var sortedPings = regionPings.OrderByDescending(k => k.Value);
				
					foreach (var ping in sortedPings)
						_regionRowViews[ping.Key].SetPing(ping.Value);
				}
				else
				{
					// When no pings come back, every row gets -1, the same value used when the
					// connection fails.
					foreach (var regionRow in _regionRowViews)
						regionRow.Value.SetPing(-1);
				}

			}, 3f);
		}
		
		private IEnumerator UpdatePingsCoroutine()
		{
			// One WaitForSeconds instance is reused across iterations, and the flag is checked
			// again after waiting so that a Dispose during the wait skips the last refresh.
			var delay = new WaitForSeconds(3f);
			while (_updatePings)
			{
				yield return delay;
				if (_updatePings)
					UpdatePings();
			}
		}

		private void SelectRegion(TRegion region)
		{
			SelectedRegion = region;
			
			// Keeps the toggle flag in step with the view, so the next list press opens the list
			// again.
			_regionsSelectListState = false;
			
			_binder.InvokeEvent(ESelectRegionLogicUnit.SwitchListState, false);
			_binder.InvokeEvent(ESelectRegionLogicUnit.DrawCurrentRegion, CurrentRegionString);
		}
		
		private SelectRegionRowView CreateRegionRow()
		{
			var rowPrefab = _resourceProvider.LoadAsset<GameObject>(RegionRowView);
			var regionRowObject = Object.Instantiate(rowPrefab);

			var regionRow = regionRowObject.GetComponent<SelectRegionRowView>();
			regionRow.gameObject.SetActive(true);

			return regionRow;
		}
		
		public void CustomUpdate(float deltaTime)
		{
			if (_tryConnect)
			{
				// Clearing the flag before the call stops later CustomUpdate calls from starting
				// another attempt unless the failure handler re-arms it.
				_tryConnect = false;
				_networkConnector.ConnectToNameServer(OnConnectedToNameServer, OnFailConnectToNameServer);
			}
		}

		private void OnConnectedToNameServer()
		{
			// This refresh fills the pings right away; the coroutine then waits 3 seconds before
			// each later one.
			UpdatePings();
			
			_stateController.Advance(ELoginState.Normal);
			
			// Overwrites any row picked before the connection succeeded with the initial region.
			SelectedRegion = _currentRegion;
			
			_binder.InvokeEvent(ESelectRegionLogicUnit.DrawCurrentRegion, CurrentRegionString);
			
			_updatePingCourotine = UpdatePingsCoroutine();
			_unityApi.StartCoroutineDelegate(_updatePingCourotine);
		}

		private void OnFailConnectToNameServer()
		{
			_tryConnect = true;
			_stateController.Advance(ELoginState.Blocked);

			foreach (var regionRow in _regionRowViews)
				regionRow.Value.SetPing(-1);
		}

		public void Dispose()
		{
			_updatePings = false;
			if (_updatePingCourotine != null)
				_unityApi.StopCoroutineDelegate(_updatePingCourotine);
		}
	}
}

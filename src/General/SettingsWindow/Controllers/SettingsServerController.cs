/*
 * Drives the server-region panel of the settings window: it spawns one pooled row per region,
 * refreshes the rows' pings on a timer, and turns a row choice into a confirmed region switch. The
 * binder is the only link to the view, so BinderInitialize has to run before InitializeRegions,
 * Show or Close, which all send events through it. CustomUpdate counts down a timer and calls
 * UpdatePings, whose callback sets each row's latency text and whether it can be clicked. Choosing
 * a region asks for confirmation; on OK the preferred region is saved, analytics are sent, the
 * connection is dropped and the login scene is loaded. Button presses are reported outward through
 * the one callback stored by SubscribeWindowResult.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using General.AnalyticsEvents.Interfaces;
using General.Enums;
using General.MessageBox.Data;
using General.MessageBox.Interfaces;
using General.Pool.Interfaces;
using GameCore.Shared;
using General.SettingsWindow.Enums;
using General.SettingsWindow.Interfaces;
using General.SettingsWindow.Views;
using Network.Interfaces;
using UnityEngine;

namespace General.SettingsWindow.Controllers
{
    public class SettingsServerController : ISettingsServerController
    {
        #region Constants

        /// <summary>
        /// Pool key for the region row prefab spawned by CreateRegionRow.
        /// </summary>
        private const string RegionRowName = "RegionRow";
        
        private const string ClickSound = "click";
        
        /// <summary>
        /// Seconds between ping refreshes, and also the timeout handed to the ping provider for
        /// each request.
        /// </summary>
        private const float UpdatePingTimeout = 3f;

        #endregion

        #region Fields

        private readonly SharedData _sharedData;
        
        private readonly IMessageBox _messageBox;
        
        private readonly IPoolWrapper _poolWrapper;
        
        private readonly INetworkPingProvider<CloudRegionCode> _networkPingProvider;
        
        private readonly INetworkConnector _networkConnector;
        
        private readonly ISceneNavigation<ESceneType> _sceneNavigation;
        
        private readonly IAudioController _audioController;

        private readonly ITranslator _translator;
        
        /// <summary>
        /// Lets ping results, which are keyed by region, find their row; filled by
        /// InitializeRegions.
        /// </summary>
        private readonly IDictionary<CloudRegionCode, SelectRegionRowView> _regionRowViews;

        private readonly IAnalyticsEvents _analytics;

        private IBinder<ESettingsServerLogicUnit> _binder;

        private CloudRegionCode[] _regions;

        /// <summary>
        /// Starts at zero, so the first CustomUpdate call refreshes pings at once and later calls
        /// do so every UpdatePingTimeout seconds.
        /// </summary>
        private float _updatePingTimer;

        /// <summary>
        /// Holds a single listener; a later SubscribeWindowResult call replaces the earlier one,
        /// and Dispose clears it.
        /// </summary>
        private Action<ESettingsServerWindowResult> _onWindowResult;

        #endregion

        #region Constructors

        public SettingsServerController(SharedData sharedData, ITranslator translator, 
            IMessageBox messageBox, IPoolWrapper poolWrapper,
            INetworkPingProvider<CloudRegionCode> networkPingProvider, 
            INetworkConnector networkConnector,
            ISceneNavigation<ESceneType> sceneNavigation, IAudioController audioController,
            IAnalyticsEvents analytics)
        {
            _sharedData = sharedData;
            _messageBox = messageBox;
            _poolWrapper = poolWrapper;
            _networkPingProvider = networkPingProvider;
            _networkConnector = networkConnector;
            _sceneNavigation = sceneNavigation;
            _audioController = audioController;
            _translator = translator;
            _analytics = analytics;
            _regionRowViews = new Dictionary<CloudRegionCode, SelectRegionRowView>();
        }

        #endregion

        #region Publix methods

        /// <summary>
        /// Stores the binder for the InvokeEvent calls made elsewhere in this class and routes the
        /// view's button and row events to the handlers below.
        /// </summary>
        public void BinderInitialize(IBinder<ESettingsServerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESettingsServerLogicUnit.OpenButtonPressed, OpenButtonPressed);
            _binder.AddListenerObject(ESettingsServerLogicUnit.BackButtonPressed, BackButtonPressed);
            _binder.AddListenerObject(ESettingsServerLogicUnit.CloseButtonPressed, CloseButtonPressed);
            _binder.AddListenerObject(ESettingsServerLogicUnit.SelectRegion, SelectRegion);
        }

        public void SubscribeWindowResult(Action<ESettingsServerWindowResult> onWindowResult)
        {
            _onWindowResult = onWindowResult;
        }

        /// <summary>
        /// Each row starts with ping 0, which the row shows as a waiting text, and stays disabled
        /// until a ping result arrives; with duplicate codes the dictionary keeps only the last row
        /// made for that code.
        /// </summary>
        public void InitializeRegions(CloudRegionCode[] regions)
        {
            _regions = regions;
            foreach (var region in regions)
            {
                var rowView = CreateRegionRow();
                rowView.SetRegion(region);
                rowView.SetPing(0);
                rowView.SetInteractable(false);
                // The row is spawned with no parent, so the view receives it here to place it in
                // its list.
                _binder.InvokeEvent(ESettingsServerLogicUnit.AttachRegionRow, rowView);
                _regionRowViews[region] = rowView;
            }
        }

        /// <summary>
        /// Example: with deltaTime 0.016 the timer falls from 3 to at or below zero on the 188th
        /// frame, then resets to 3; the overshoot is dropped rather than carried, so each interval
        /// runs slightly longer than three seconds.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            _updatePingTimer -= deltaTime;
            if (_updatePingTimer <= 0f)
            {
                _updatePingTimer = UpdatePingTimeout;
                UpdatePings();
            }
        }

        public void Show()
        {
            _binder.InvokeEvent(ESettingsServerLogicUnit.Open, null);
        }

        public void Close()
        {
            _binder.InvokeEvent(ESettingsServerLogicUnit.Close, null);
        }
        
        #endregion

        #region Disposable

        public void Dispose()
        {
            _onWindowResult = null;
        }
        
        #endregion

        #region Non-public methods

        #region Regions

        private SelectRegionRowView CreateRegionRow()
        {
            // Spawns at the origin with no parent and reads the row component from the spawned
            // object, so the prefab must carry a SelectRegionRowView.
            var rowView = _poolWrapper.Spawn(RegionRowName,
                Vector3.zero, Quaternion.identity,
                null).GetComponent<SelectRegionRowView>();
            return rowView;
        }        

        private void SelectRegion(object someObject)
        {
            // The binder payload must be a boxed CloudRegionCode, or this cast throws.
            var region = (CloudRegionCode)someObject;
            // The owner receives OnClose before the confirmation box opens and OnOpen once the
            // user answers, whichever button was pressed.
            _onWindowResult?.Invoke(ESettingsServerWindowResult.OnClose);
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            // The message fills the localized template with the enum member name in upper case.
            _messageBox.ShowRequestMessage(_translator.Get("CHANGE_REGION"), string.Format(_translator.Get("CHANGE_REGION_MSG"), region.ToString().ToUpper()),
                result =>
                {
                    if (result)
                    {
                        // The old region is read before it is overwritten so analytics can report
                        // the change from old to new.
                        var prevRegion = _sharedData.PreferredRegion;
                        _sharedData.PreferredRegion = region;
                        _sharedData.Save();
                        _analytics.AnalyticsChangeSettingsController.ChangeServer(prevRegion.ToString(), _sharedData.PreferredRegion.ToString());
                        _analytics.SendEventChangeSettings();
                        // After the new region is saved, the session is dropped and the login
                        // scene is loaded; OnOpen is still raised after these calls.
                        _networkConnector.Disconnect();
                        _sceneNavigation.LoadScene(ESceneType.Login);
                    }
                    _onWindowResult?.Invoke(ESettingsServerWindowResult.OnOpen);
                }, _translator.Get("OK"), _translator.Get("CANCEL"));
        }

        private void UpdatePings()
        {
            // Requests pings for the array given to InitializeRegions; the rows are updated only
            // inside the callback.
            _networkPingProvider.GetPings(_regions, regionPings =>
            {
                // A null result sets every row to -1, shown as unknown, and disables it.
                if (regionPings != null)
                {
                    foreach (var regionPing in regionPings)
                    {
                        // Every region returned must have a row, or the dictionary indexer throws.
                        // A row is enabled only when it is not the saved preferred region and its
                        // ping is positive: a ping of 40 for another region enables it, while a
                        // ping of 0, or any ping for the current region, leaves it disabled.
                        _regionRowViews[regionPing.Key].SetPing(regionPing.Value);
                        _regionRowViews[regionPing.Key].SetInteractable(regionPing.Key != _sharedData.PreferredRegion && regionPing.Value > 0);
                    }
                }
                else
                {
                    foreach (var regionView in _regionRowViews)
                    {
                        regionView.Value.SetPing(-1);
                        regionView.Value.SetInteractable(false);
                    }
                }
            }, UpdatePingTimeout);
        }

        #endregion
        
        #region Events

        private void OpenButtonPressed(object someObject)
        {
            // Each button handler plays the click sound and then forwards its result; with no
            // subscriber only the sound plays.
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _onWindowResult?.Invoke(ESettingsServerWindowResult.OnOpen);
        }
        
        private void BackButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _onWindowResult?.Invoke(ESettingsServerWindowResult.OnBack);
        }
        
        private void CloseButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _onWindowResult?.Invoke(ESettingsServerWindowResult.OnClose);
        }

        #endregion

        #endregion
    }
}

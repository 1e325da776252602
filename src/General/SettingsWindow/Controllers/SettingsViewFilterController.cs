/*
 * Builds and runs the view-filter picker of the settings window: one pooled element per preset
 * from the data provider, each with a loaded icon, a translated name and a selection mark.
 * Clicking an element saves its preset index to shared data and moves the mark to that element.
 * BinderInitialize has to run before Initialize, because Initialize attaches each element to the
 * view through the binder. Names are translated again on every language change from Initialize
 * until Dispose removes the handler. The open, back and close presses only play a click and
 * forward a result to the single subscribed callback.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using General.Pool.Interfaces;
using General.SettingsWindow.Enums;
using General.SettingsWindow.Interfaces;
using General.SettingsWindow.Views;
using General.ViewFilterDataProvider.Data;
using General.ViewFilterDataProvider.Interfaces;
using GameCore.Shared;
using UnityEngine;

namespace General.SettingsWindow.Controllers
{
    public class SettingsViewFilterController : ISettingsViewFilterController
    {
        #region Constants

        /// <summary>
        /// Pool key for the element prefab spawned once per preset.
        /// </summary>
        private const string PrefabName = "ViewFilterElement";

        private const string ClickSoundName = "click";

        #endregion
        
        #region Fields

        private readonly IViewFilterDataProvider _viewFilterDataProvider;
        
        private readonly IPoolWrapper _poolWrapper;
        
        private readonly SharedData _sharedData;
        
        private readonly IUnityResourceProvider _unityResourceProvider;
        
        private readonly ITranslator _translator;
        
        private readonly IAudioController _audioController;
        
        /// <summary>
        /// Elements in creation order, used to translate names again and to move the selection
        /// mark.
        /// </summary>
        private readonly IList<ViewFilterElementView> _viewFilterViews;
        
        private IBinder<ESettingsViewFilterLogicUnit> _binder;

        private Action<ESettingsViewFilterWindowResult> _onWindowResult;
        
        #endregion

        #region Constructors

        public SettingsViewFilterController(IViewFilterDataProvider viewFilterDataProvider,
            IPoolWrapper poolWrapper, 
            SharedData sharedData,
            IUnityResourceProvider unityResourceProvider,
            ITranslator translator,
            IAudioController audioController)
        {
            _viewFilterDataProvider = viewFilterDataProvider;
            _poolWrapper = poolWrapper;
            _sharedData = sharedData;
            _unityResourceProvider = unityResourceProvider;
            _translator = translator;
            _audioController = audioController;
            _viewFilterViews = new List<ViewFilterElementView>();
        }

        #endregion

        #region Publix methods

        public void BinderInitialize(IBinder<ESettingsViewFilterLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESettingsViewFilterLogicUnit.OnOpenButtonPress, OnOpenButtonPress);
            _binder.AddListenerObject(ESettingsViewFilterLogicUnit.OnBackButtonPress, OnBackButtonPress);
            _binder.AddListenerObject(ESettingsViewFilterLogicUnit.OnCloseButtonPress, OnCloseButtonPress);
        }

        public void Initialize()
        {
            // The language handler is added here and removed in Dispose, so the two calls come in
            // pairs.
            _translator.OnLanguageChange += OnLanguageChange;
            var allViewFilterData = _viewFilterDataProvider.GetAllData();
            // The saved preset index decides which element starts out marked; if no preset has
            // that index, none is marked.
            var selectedIndex = _sharedData.ViewFilterPreset;
            foreach (var viewFilterData in allViewFilterData)
            {
                // Spawned at the origin with no parent; the view places it when its transform is
                // attached at the end of the loop.
                var viewFilterGameObject = _poolWrapper.Spawn(PrefabName, Vector3.zero, null);
                var viewFilterView = viewFilterGameObject.GetComponent<ViewFilterElementView>();
                var icon = _unityResourceProvider.LoadAsset<Sprite>(viewFilterData.IconPath);
                viewFilterView.Initialize(viewFilterData.PresetIndex, viewFilterData.PresetName, icon);
                viewFilterView.SetOnButtonClick(OnViewFilterElementClick);
                // Marks only the element whose preset index equals the saved index.
                viewFilterView.SetSelectedState(selectedIndex == viewFilterData.PresetIndex);
                viewFilterView.SetName(_translator.Get(viewFilterView.NameKey));
                _viewFilterViews.Add(viewFilterView);
                _binder.InvokeEvent(ESettingsViewFilterLogicUnit.AttachView, viewFilterGameObject.transform);
            }
        }

        public void SubscribeWindowResult(Action<ESettingsViewFilterWindowResult> onWindowResult)
        {
            _onWindowResult = onWindowResult;
        }

        public void Show()
        {
            _binder.InvokeEvent(ESettingsViewFilterLogicUnit.Open, null);
        }

        public void Close()
        {
            _binder.InvokeEvent(ESettingsViewFilterLogicUnit.Close, null);
        }

        #endregion

        #region Disposable

        public void Dispose()
        {
            _translator.OnLanguageChange -= OnLanguageChange;
            _onWindowResult = null;
        }
        
        #endregion

        #region Non-public methods

        private void OnLanguageChange()
        {
            // Reapplies the current language to the names of all elements created so far.
            foreach (var viewFilter in _viewFilterViews)
            {
                viewFilter.SetName(_translator.Get(viewFilter.NameKey));
            }
        }

        private void OnViewFilterElementClick(int newIndex)
        {
            // Example: clicking preset 2 stores and saves 2, then marks every element whose Index
            // is 2 and clears the mark on the rest.
            _sharedData.ViewFilterPreset = newIndex;
            _sharedData.Save();
            foreach (var viewFilter in _viewFilterViews)
            {
                viewFilter.SetSelectedState(viewFilter.Index == newIndex);
            }
            _audioController.AudioController2D.PlayOneSound(ClickSoundName);
        }
        
        private void OnOpenButtonPress(object someObject)
        {
            // Button handlers play the click sound and then pass their result on; with no
            // subscriber only the sound plays.
            _audioController.AudioController2D.PlayOneSound(ClickSoundName);
            _onWindowResult?.Invoke(ESettingsViewFilterWindowResult.OnOpen);
        }
        
        private void OnBackButtonPress(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSoundName);
            _onWindowResult?.Invoke(ESettingsViewFilterWindowResult.OnBack);
        }
        
        private void OnCloseButtonPress(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSoundName);
            _onWindowResult?.Invoke(ESettingsViewFilterWindowResult.OnClose);
        }

        #endregion
    }
}

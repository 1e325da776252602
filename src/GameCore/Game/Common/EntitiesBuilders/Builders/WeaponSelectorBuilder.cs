/*
 * Creates two weapon selector UIs for the local player, a default and an alternate one, and shows
 * the one matching the layout mode in shared data. Both are instantiated from prefabs under the
 * given parent and kept for the builder's lifetime. A layout change only toggles which object is
 * active, rebinds IWeaponSelector in the container to the shown selector and refreshes its view.
 * CurrentWeaponSelector exposes that same instance, and Dispose removes the shared data
 * subscription.
 */
using GameCore.Shared;
using UnityEngine;
using Zenject;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Controllers;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Enums;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Views;
using Engine.LBV.Controllers;

namespace GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class WeaponSelectorBuilder : Interfaces.IWeaponSelectorBuilder, System.IDisposable
    {
        /// <summary>
        /// Resource names handed to the resource provider to load the two selector prefabs.
        /// </summary>
        private const string DefaultSelectorPrefabName = "WeaponSelectorDefault";
        private const string AlternateSelectorPrefabName = "WeaponSelectorAlternate";

        private DiContainer _container;
        private IPlayer _localPlayer;
        private SharedData _sharedData;
        private IUnityResourceProvider _resourceProvider;
        private Transform _weaponSelectorParent;

        private IWeaponSelector _defaultSelector;
        private IWeaponSelector _alternateSelector;

        private GameObject _defaultSelectorObject;
        private GameObject _alternateSelectorObject;

        private WeaponSelectorViewDefault _defaultSelectorView;
        private WeaponSelectorViewAlternate _alternateSelectorView;

        /// <summary>
        /// Stays null until one of the two handled layout modes has been applied.
        /// </summary>
        public IWeaponSelector CurrentWeaponSelector { get; private set; }

        public WeaponSelectorBuilder(DiContainer container)
        {
            _container = container;
        }

        public void Build(IPlayer localPlayer, Transform weaponSelectorParent)
        {
            _localPlayer = localPlayer;
            _weaponSelectorParent = weaponSelectorParent;
            // Shared data and the resource provider are resolved from the container when Build
            // runs, not in the constructor.
            _sharedData = _container.Resolve<SharedData>();
            _resourceProvider = _container.Resolve<IUnityResourceProvider>();

            // Both selectors must exist before UpdateWeaponSelector runs, because it toggles both
            // objects.
            BuildDefaultSelector();
            BuildAlternateSelector();

            _sharedData.OnChange += UpdateWeaponSelector;
            
            // Applies the current mode immediately instead of waiting for a change.
            UpdateWeaponSelector();
        }

        private void BuildDefaultSelector()
        {
            _defaultSelectorObject = UnityEngine.Object.Instantiate(_resourceProvider.LoadAsset<GameObject>(DefaultSelectorPrefabName), _weaponSelectorParent);
            // Starts inactive; UpdateWeaponSelector activates whichever selector the layout mode
            // picks.
            _defaultSelectorObject.SetActive(false);
            _defaultSelectorView = _defaultSelectorObject.GetComponent<WeaponSelectorViewDefault>();
            // Wraps an object resolved from the container, binds the view component from the
            // prefab, then initializes with the player and this selector's view type.
            _defaultSelector = new WeaponSelector(_container.Resolve<IWeaponDefaultSelector>());
            _defaultSelector.Bind(_defaultSelectorView);
            _defaultSelector.Initialize(_localPlayer, EWeaponTypeView.Default);
        }

        private void BuildAlternateSelector()
        {
            _alternateSelectorObject = UnityEngine.Object.Instantiate(_resourceProvider.LoadAsset<GameObject>(AlternateSelectorPrefabName), _weaponSelectorParent);
            _alternateSelectorObject.SetActive(false);
            _alternateSelectorView = _alternateSelectorObject.GetComponent<WeaponSelectorViewAlternate>();
            _alternateSelector = new WeaponSelector(_container.Resolve<IWeaponDefaultSelector>());
            _alternateSelector.Bind(_alternateSelectorView);
            _alternateSelector.Initialize(_localPlayer, EWeaponTypeView.Alternative);
        }

        private void UpdateWeaponSelector()
        {
            // The other selector is hidden before the chosen one is shown. Rebind replaces any
            // earlier IWeaponSelector binding, so later resolutions get the shown selector, while
            // references resolved earlier keep the old instance.
            if (_sharedData.GameUiLayoutMode == EGameUiLayoutMode.UiLayoutDefault)
            {
                _alternateSelectorObject.SetActive(false);
                _container.Rebind<IWeaponSelector>().FromInstance(_defaultSelector);
                _defaultSelectorObject.SetActive(true);
                _defaultSelector.UpdateView();
                CurrentWeaponSelector = _defaultSelector;
            }
            else if (_sharedData.GameUiLayoutMode == EGameUiLayoutMode.UiLayoutAlternate)
            {
                _defaultSelectorObject.SetActive(false);
                _container.Rebind<IWeaponSelector>().FromInstance(_alternateSelector);
                _alternateSelectorObject.SetActive(true);
                _alternateSelector.UpdateView();
                CurrentWeaponSelector = _alternateSelector;
            }
        }

        /// <summary>
        /// Only unsubscribes; both selector objects stay in the scene.
        /// </summary>
        public void Dispose()
        {
            _sharedData.OnChange -= UpdateWeaponSelector;
        }
    }
}

/*
 * Applies the player's chosen view filter by instantiating its preset prefab under the main
 * camera. The preset index comes from SharedData and is resolved through the view filter data
 * provider. That provider must already be loaded, because its lookups throw otherwise.
 */
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using GameCore.Shared;
using General.ViewFilterDataProvider.Interfaces;
using General.ViewFilterSettingsSetter.Interfaces;
using UnityEngine;

namespace General.ViewFilterSettingsSetter.Implementations
{
    public class ViewFilterSettingsSetter : IViewFilterSettingsSetter
    {
        private const string PresetsPath = "ViewFilters/Presets/";

        private readonly IViewFilterDataProvider _viewFilterDataProvider;
        private readonly IUnityResourceProvider _resourceProvider;
        private readonly SharedData _sharedData;

        public ViewFilterSettingsSetter(IViewFilterDataProvider viewFilterDataProvider, IUnityResourceProvider resourceProvider, SharedData sharedData)
        {
            _viewFilterDataProvider = viewFilterDataProvider;
            _resourceProvider = resourceProvider;
            _sharedData = sharedData;
        }

        public GameObject AppliedFilter { get; private set; }

        public void Initialize()
        {
            // An unknown preset index falls back to the first preset in the list. For example, if
            // index 5 is not found, entry 0 is used.
            var data = _viewFilterDataProvider.GetFilterData(_sharedData.ViewFilterPreset)
                       ?? _viewFilterDataProvider.GetAllData().FirstOrDefault();
            var camera = Camera.main;
            // With no presets or no camera tagged MainCamera, Initialize returns and AppliedFilter
            // stays unchanged.
            if (data == null || camera == null)
                return;

            // The prefab is looked up by preset name, for example "ViewFilters/Presets/" followed
            // by that name.
            var prefab = _resourceProvider.LoadAsset<GameObject>(PresetsPath + data.PresetName);
            if (prefab == null)
                return;

            // The filter is parented to the camera so it follows the camera's movement.
            AppliedFilter = Object.Instantiate(prefab, camera.transform);
            // Renaming removes the "(Clone)" suffix that Instantiate adds, so the object carries
            // the preset name.
            AppliedFilter.name = data.PresetName;
        }
    }
}

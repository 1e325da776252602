/*
 * Unity view for the map selector. It turns button clicks into LeftButtonPress and
 * RightButtonPress events on the binder, and writes the map name, description and icon sent back
 * by the controller into its UI fields. The serialized references must be assigned in the
 * inspector.
 */
using Engine.LBV.Interfaces;
using GameCore.Lobby.MapInfoDataProvider.Data;
using GameCore.Lobby.MapSelector.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.MapSelector.Views
{
    public class MapSelectorControllerView : MonoBehaviour, IView<EMapSelectorLogicUnit>
    {
        [SerializeField] private Button _leftButton;
        [SerializeField] private Button _rightButton;
        [SerializeField] private Image _mapIcon;
        [SerializeField] private Text _mapNameText;
        [SerializeField] private Text _descriptionText;        

        private IBinder<EMapSelectorLogicUnit> _binder;
                
        public void BinderInitialize(IBinder<EMapSelectorLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EMapSelectorLogicUnit.ShowMapInfo, ShowMapInfo);
            _binder.AddListenerObject(EMapSelectorLogicUnit.SetMapIcon, SetMapIcon);

            // Clicks carry no payload, so the controller alone decides which map comes next.
            _leftButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EMapSelectorLogicUnit.LeftButtonPress, null);
            });

            _rightButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EMapSelectorLogicUnit.RightButtonPress, null);
            });;
        }

        private void ShowMapInfo(object someObject)
        {
            // The payload must be a MapInfoData here, and a Sprite in SetMapIcon, or the cast
            // throws.
            var mapInfoData = (MapInfoData)someObject;
            _mapNameText.text = mapInfoData.Name;
            _descriptionText.text = mapInfoData.Description;
        }

        private void SetMapIcon(object someObject)
        {
            var icon = (Sprite) someObject;
            _mapIcon.sprite = icon;
        }

        public void OnDestroy()
        {
            // The null check covers a view destroyed before BinderInitialize ran.
            _binder?.Dispose();
        }
    }
}

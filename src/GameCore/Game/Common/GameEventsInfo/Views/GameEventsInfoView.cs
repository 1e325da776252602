/*
 * Receives row GameObjects sent through the binder as ShowInfoRow and places them under the
 * _gameEventsInfo container. The binder is disposed when this view is destroyed.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.GameEventsInfo.Enums;
using UnityEngine;

namespace GameCore.Game.Common.GameEventsInfo.Views
{
    public class GameEventsInfoView: MonoBehaviour, IView<EGameEventsInfoLogicUnit>
    {
        [SerializeField] private GameObject _gameEventsInfo;
        
        private IBinder<EGameEventsInfoLogicUnit> _binder;
        
        public void BinderInitialize(IBinder<EGameEventsInfoLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EGameEventsInfoLogicUnit.ShowInfoRow, ShowInfoRow);
        }

        private void ShowInfoRow(object someObject)
        {
            // The payload must be a GameObject; any other object makes this cast throw
            // InvalidCastException.
            GameObject infoRowObject = (GameObject)someObject;

            infoRowObject.transform.SetParent(_gameEventsInfo.transform);
            // SetParent keeps world transforms by default, which can leave an unexpected local
            // scale under the new parent, so the scale is reset.
            infoRowObject.transform.localScale = Vector3.one;
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}

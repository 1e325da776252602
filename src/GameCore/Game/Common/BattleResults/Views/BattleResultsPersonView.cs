/*
 * Presents the display avatar sent by the results person controller. The Show event moves the
 * avatar to the anchor's position and rotation and enables the results camera. Close destroys it
 * and disables the camera. The button click is forwarded as ShotButtonPress with no payload.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.BattleResults.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Common.BattleResults.Views
{
    public class BattleResultsPersonView : MonoBehaviour, IView<EBattleResultsPersonLogicUnit>
    {
        [SerializeField]
        private GameObject _gameObjectParentPersone;
        [SerializeField]
        private Camera _battleResultCamera;
        [SerializeField]
        private Button _buttonPersone;

        private GameObject _gameObject;

        private IBinder<EBattleResultsPersonLogicUnit> _binder;

        public void BinderInitialize(IBinder<EBattleResultsPersonLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EBattleResultsPersonLogicUnit.Show, Show);
            _binder.AddListenerObject(EBattleResultsPersonLogicUnit.Close, Close);

            _buttonPersone.onClick.AddListener(() => { _binder.InvokeEvent(EBattleResultsPersonLogicUnit.ShotButtonPress, null); });
        }

        private void Show(object someObject)
        {
            // The payload is the player GameObject raised by the controller's Show event. It is
            // kept so Close can destroy it.
            _gameObject = someObject as GameObject;

            _gameObject.transform.position = _gameObjectParentPersone.transform.position;
            _gameObject.transform.rotation = _gameObjectParentPersone.transform.rotation;
            _battleResultCamera.enabled = true;
        }

        private void Close(object someObject)
        {
            Destroy(_gameObject);

            _battleResultCamera.enabled = false;
        }

        /// <summary>
        /// Disposes the binder when the view is destroyed.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}

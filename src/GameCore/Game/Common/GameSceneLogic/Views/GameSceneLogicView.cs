/*
 * Forwards the exit button's clicks to the scene logic as ExitButtonPress events with no payload.
 */
using GameCore.Game.Common.GameSceneLogic.Enums;
using LBV = Engine.LBV.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Common.GameSceneLogic.Views
{
    public class GameSceneLogicView : MonoBehaviour, LBV.IView<EGameSceneLogicUnit>
    {
        [SerializeField] private Button _exitButton;

        private LBV.IBinder<EGameSceneLogicUnit> _binder;

        public void BinderInitialize(LBV.IBinder<EGameSceneLogicUnit> binder)
        {
            _binder = binder;

            // The listener uses the stored binder, so clicks after OnDestroy would reach a
            // disposed binder.
            _exitButton.onClick.AddListener(() => _binder.InvokeEvent(EGameSceneLogicUnit.ExitButtonPress, null));
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}

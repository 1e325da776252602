/*
 * Controls leaving the game scene. The view's exit button raises a localized confirmation dialog;
 * on confirmation, a battle-finish analytics event with reason Leave is sent and the scene exits.
 * Exiting unlocks the cursor, locks input and raises OnExit once. Quitting the application sends
 * the same event with reason CloseGame.
 */
using System;
using Network.Interfaces;
using LBV = Engine.LBV.Interfaces;
using General.MessageBox.Interfaces;
using GameCore.Game.Common.GameSceneLogic.Enums;
using GameCore.Game.Common.GameSceneLogic.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.InputController.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using General.AnalyticsEvents.Interfaces;
using General.AnalyticsEvents.Enums;

namespace GameCore.Game.Common.GameSceneLogic.Controllers
{
    public class GameSceneLogic : IGameSceneLogic, LBV.ILogic<EGameSceneLogicUnit>, IApplicationQuitListener
    {
        public event Action OnExit;

        private readonly IMessageBox _messageBox;
        private readonly IInputController _inputController;
        private readonly ITranslator _translator;
        private readonly IAnalyticsEvents _analyticsEvents;

        public GameSceneLogic(IMessageBox messageBox,
                              IInputController inputController, 
                              ITranslator translator, 
                              IAnalyticsEvents analyticsEvents)
        {
            _messageBox = messageBox;
            _inputController = inputController;
            _translator = translator;
            _analyticsEvents = analyticsEvents;

            // The cursor is locked as soon as the scene logic is created; ExitGame releases it.
            _inputController.SetCursorLockState(true);
        }

        public void BinderInitialize(LBV.IBinder<EGameSceneLogicUnit> binder)
        {
            // The payload is ignored; any press opens the confirmation dialog.
            binder.AddListenerObject(EGameSceneLogicUnit.ExitButtonPress, o => RequestExitGame());
        }

        public void RequestExitGame()
        {
            _messageBox.ShowRequestMessage(_translator.Get("WARNING"),
                                           _translator.Get("QUESTION_LEAVE_ROOM"),
                                           leaveResponse =>
                                           {
                                               // Choosing cancel does nothing, so the player stays
                                               // in the room.
                                               if (leaveResponse)
                                               {
                                                   SendAnalyticsBattleFinish(EBattleFinishReason.Leave);
                                                   ExitGame();
                                               }
                                           },
                                           _translator.Get("OK"),
                                           _translator.Get("CANCEL"));
        }

        /// <summary>
        /// OnExit is cleared after invoking it, so a second call still locks input but notifies no
        /// handlers.
        /// </summary>
        public void ExitGame()
        {
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
            OnExit?.Invoke();
            OnExit = null;
        }

        public void OnApplicationQuit()
        {
            SendAnalyticsBattleFinish(EBattleFinishReason.CloseGame);
        }

        private void SendAnalyticsBattleFinish(EBattleFinishReason finishReason)
        {
            // No result and zero values are reported for both exit paths.
            _analyticsEvents.SendEventBattleFinish(finishReason, EBattleFinishPlayerResult.NoResult, 0, 0);
        }
    }
}

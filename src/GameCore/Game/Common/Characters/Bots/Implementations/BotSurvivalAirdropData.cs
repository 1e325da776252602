/*
 * Holds one descending bot together with its start and finish points. The constructor subscribes
 * to the bot's ground-touch event, and each touch passes this object to the callback set through
 * SetTouchGroundAction. Dispose clears the callback and unsubscribes.
 */
using System;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotSurvivalAirdropData : IDisposable
    {
        #region fields

        public IBot Bot;
        /// <summary>
        /// Read each frame by the airdrop controller to compute the steering velocity.
        /// </summary>
        public Vector3 Start;
        public Vector3 Finish;

        private Action<BotSurvivalAirdropData> _actionTouchGround;
        
        #endregion

        #region unity API

        public BotSurvivalAirdropData(IBot bot, Vector3 start, Vector3 finish)
        {
            Start = start;
            Finish = finish;
            Bot = bot;
            Bot.ControllersContainer.AvatarHittingController.OnTouchGround += OnTouchGround;
        }
        
        #endregion
        #region public methods

        public void SetTouchGroundAction(Action<BotSurvivalAirdropData> callback)
        {
            _actionTouchGround = callback;
        }

        #endregion
        #region private methods

        private void OnTouchGround()
        {
            // Touches before a callback is set, or after Dispose, are ignored.
            if (_actionTouchGround == null) return;
            
            _actionTouchGround(this);
        }
        
        #endregion
        #region IDisposable

        public void Dispose()
        {
            _actionTouchGround = null;
            Bot.ControllersContainer.AvatarHittingController.OnTouchGround -= OnTouchGround;
        }
        
        #endregion
    }
}

/*
 * Drives survival bots from the airplane to the ground. While the airplane is inside the jump
 * area, Update counts down and drops one local bot at a time. Each drop goes to the farthest
 * unobstructed player spawn point within 40 horizontal units of the airplane, and each point is
 * then removed so it is used once. When the airplane leaves the area, AirdropForce sends all
 * remaining local bots straight down at once. Whenever a bot's AiModel raises OnAirdrop, the bot
 * is moved from the boarding list to _airdropList. Each frame its velocity is then set so it
 * glides in a straight line to its finish, and it is removed when BotSurvivalAirdropData reports
 * the ground touch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.SpawnPoints.Interfaces;
using GameCore.Game.Survival.Landing.Airplane.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotSurvivalAirdropController : IDisposable
    {
        #region fields

        /// <summary>
        /// Delay in seconds before the next drop after a successful one; CheckLocalBots also
        /// restarts the countdown with this value.
        /// </summary>
        private const float AirdropTimerSucess = 0.75f;
        /// <summary>
        /// Shorter retry delay used when an attempt found no bot or no usable point, so failures
        /// are retried about ten times a second.
        /// </summary>
        private const float AirdropTimerFail = 0.1f;
        /// <summary>
        /// Fixed descent speed; AirdropToPosition scales the horizontal speed from it.
        /// </summary>
        private const float VelocityDown = -9.5f;
        /// <summary>
        /// Squared horizontal radius: 1600 is 40 squared, so only points within 40 units of the
        /// airplane on the XZ plane qualify.
        /// </summary>
        private const float SqrDistanceToPointForAirdrop = 1600f;

        /// <summary>
        /// Update counts down only while this and _canJump are both true; AirdropProcess clears it
        /// once no local bot is left on board.
        /// </summary>
        private bool _botDropExists = false;
        private float _counterTime = 0f;
        /// <summary>
        /// Bots now descending. BotTouchedGround sets this to null after the last landing, and
        /// Update skips steering while it is null.
        /// </summary>
        private List<BotSurvivalAirdropData> _airdropList;
        private List<IBot> _botsAirdrop;
        /// <summary>
        /// Remaining landing targets, taken from the player spawn points; a used point is removed
        /// so no two bots get the same one.
        /// </summary>
        private List<Vector3> _pointsForAirdrop;
        private IAirplaneController _airplane;
        private bool _canJump;
        
        #endregion

        #region unity API

        /// <summary>
        /// The OnAirdrop subscription is per boarded bot and captures that bot, so OnBotAirdrop
        /// knows which bot to start steering no matter which code raised the event.
        /// </summary>
        public BotSurvivalAirdropController(IAirplaneController airplane, ISpawnPointProviderPlayer spawnPointProvider, IEnumerable<IBot> botsAirdrop)
        {
            _airplane = airplane;
            _botsAirdrop = new List<IBot>(botsAirdrop);
            _airdropList = new List<BotSurvivalAirdropData>(15);
            _pointsForAirdrop = spawnPointProvider.GetAllSpawnPoints().Select(p => p.Position).ToList();
            
            foreach (var bot in _botsAirdrop)
            {
                bot.AiModel.OnAirdrop += (start, finish) => OnBotAirdrop(start, finish, bot);
            }
        }
        
        /// <summary>
        /// Entering the jump area arms the drop countdown. Leaving it sends every local bot still
        /// on board down at once.
        /// </summary>
        public void SetAirplaneCanJumpState(bool inAreaJump)
        {
            _canJump = inAreaJump;

            if (_canJump)
            {
                CheckLocalBots();
            }
            else
            {
                AirdropForce();
            }
        }

        /// <summary>
        /// Rescans the boarded bots for local ones and restarts the countdown, the same as on
        /// entering the jump area.
        /// </summary>
        public void ChangeMaster()
        {
            CheckLocalBots();
        }

        /// <summary>
        /// Takes the bot off the boarding list and mutes its walk audio until its first ground
        /// touch. It then records the start and finish for per-frame steering and registers
        /// BotTouchedGround so that steering ends on landing.
        /// </summary>
        private void OnBotAirdrop(Vector3 positionStart, Vector3 positionFinish, IBot bot)
        {
            _botsAirdrop.Remove(bot);
            bot.ControllersContainer.AvatarController.SetWalkAudioState(false);

            bot.AvatarHittingController.OnTouchGround += () => bot.ControllersContainer.AvatarController.SetWalkAudioState(true);

            BotSurvivalAirdropData airdropData = new BotSurvivalAirdropData(bot, positionStart, positionFinish);
            airdropData.SetTouchGroundAction(BotTouchedGround);

            // The list is nulled after the last landing, so it is recreated for a later drop.
            if (_airdropList == null)
            {
                _airdropList = new List<BotSurvivalAirdropData>();
            }

            _airdropList.Add(airdropData);
        }

        private void CheckLocalBots()
        {
            _botDropExists = _botsAirdrop.Exists((x) => x.IsLocal);
            _counterTime = AirdropTimerSucess;
        }

        private void AirdropForce()
        {
            // A copy is taken because raising OnAirdrop runs OnBotAirdrop, which removes each bot
            // from _botsAirdrop during the loop.
            List<IBot> botsLocal = new List<IBot>(_botsAirdrop.Where((x) => x.IsLocal));
            Vector3 start = _airplane.GetJumpPoint().Position;
            
            // Every forced bot shares one finish: the first collider straight below the jump
            // point. If nothing is hit, an exception is thrown and no bot is dropped.
            bool isHit = Physics.Raycast(start, Vector3.down, out RaycastHit hit);

            if (!isHit)
            {
                throw new Exception("Error. There is no collider below airplane.");
            }

            Vector3 finish = hit.point;

            foreach (var bot in botsLocal)
            {
                bot.AiModel.RaiseOnAirdrop(start, finish);
            }

            // Clears any non-local bots as well, so the countdown in Update has nothing left to
            // drop.
            _botsAirdrop.Clear();
        }
        
        #endregion
        #region public methods

        public void Update(float deltaTime)
        {
            // The countdown steps only in the jump area with a local bot waiting. For example,
            // after 0.75 s without a usable point, each failed try waits 0.1 s before the next.
            if (_canJump && _botDropExists)
            {
                _counterTime -= deltaTime;
                if(_counterTime < 0f)
                {
                    bool airdropIsSucess = AirdropProcess();
                    _counterTime = airdropIsSucess ? AirdropTimerSucess : AirdropTimerFail;
                }
            }
            
            // Steering runs whether or not the airplane is still in the jump area, as long as any
            // bot is descending.
            if (_airdropList != null)
            {
                AirdropToPosition();
            }
        }

        /// <summary>
        /// Gives each bot the velocity that carries it along the straight line from start to
        /// finish. For start (0,100,0) and finish (40,0,30): height 100, x = -9.5*(-40)/100 = 3.8,
        /// z = -9.5*(-30)/100 = 2.85. The fall takes 100/9.5 ≈ 10.5 s, which covers the 40 and 30
        /// horizontal units.
        /// </summary>
        private void AirdropToPosition()
        {
            foreach (BotSurvivalAirdropData data in _airdropList)
            {
                Vector3 velocity = data.Bot.Model.Velocity;
                velocity.y = VelocityDown;
                float height = data.Start.y - data.Finish.y;
                
                // Equal start and finish heights would divide by zero, so this throws instead.
                if (height == 0f)
                {
                    throw new Exception("Error. Division by zero height.");
                }

                velocity.x = velocity.y * (data.Start.x - data.Finish.x) / height;
                velocity.z = velocity.y * (data.Start.z - data.Finish.z) / height;

                data.Bot.ControllersContainer.AvatarController.SetVelocity(velocity);
            }
        }

        private bool AirdropProcess()
        {
            // Drops at most one bot per call, the first local one still on board.
            IBot botLocal = _botsAirdrop.FirstOrDefault((x) => x.IsLocal);

            if (botLocal == null)
            {
                _botDropExists = false;
                return false;
            }

            int index = GetAirdropAvailable(_airplane.Position);

            // No usable point leaves the bot on board and returns false, so Update retries after
            // AirdropTimerFail.
            if (index < 0)
            {
                return false;
            }

            botLocal.AiModel.RaiseOnAirdrop(_airplane.GetJumpPoint().Position, _pointsForAirdrop[index]);
            _pointsForAirdrop.RemoveAt(index);

            return true;
        }

        /// <summary>
        /// Disposing the data unsubscribes it from the ground-touch event, so a later touch does
        /// not remove it twice.
        /// </summary>
        private void BotTouchedGround(BotSurvivalAirdropData airdropData)
        {
            _airdropList.Remove(airdropData);
            airdropData.Dispose();

            if (_airdropList.Count == 0)
            {
                _airdropList = null;
            }
        }
        
        /// <summary>
        /// Returns the index of the farthest qualifying point, or -1 if none qualifies. A point
        /// qualifies if it is within the radius and the ray from the airplane to it hits no
        /// collider. For example, unobstructed points at horizontal distances 30 and 35 (900 and
        /// 1225 squared) give the 35 one, while one at 45 (2025) is skipped.
        /// </summary>
        private int GetAirdropAvailable(Vector3 currentPosition)
        {
            int index = -1;
            float lengthOptimal = -1f;
            
            for (int i = 0; i < _pointsForAirdrop.Count; i++)
            {
                float length = GetSqrMagnitudeXZ(_pointsForAirdrop[i], currentPosition);
                
                if (length > SqrDistanceToPointForAirdrop)
                {
                    continue;
                }
                
                Vector3 direction = _pointsForAirdrop[i] - currentPosition;
                bool raycast = Physics.Raycast(currentPosition, direction, direction.magnitude);

                if (!raycast && length > lengthOptimal)
                {
                    lengthOptimal = length;
                    index = i;
                }
            }

            return index;
        }
        
        /// <summary>
        /// Height is ignored, so the airplane's altitude does not count toward the radius.
        /// </summary>
        private float GetSqrMagnitudeXZ(Vector3 a, Vector3 b)
        {
            float x = a.x - b.x;
            float y = a.z - b.z;
            return x * x + y * y;
        }
        
        #endregion
        #region IDisposable

        /// <summary>
        /// Unsubscribes every still-descending bot's data from its ground-touch event.
        /// </summary>
        public void Dispose()
        {
            if (_airdropList == null) return;

            foreach (var airdropData in _airdropList)
            {
                airdropData.Dispose();
            }
        }
        
        #endregion
    }
}

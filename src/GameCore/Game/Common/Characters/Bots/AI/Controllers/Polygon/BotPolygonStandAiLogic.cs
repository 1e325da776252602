/*
 * Keeps a stationary bot turning smoothly, by yaw only, toward its movement direction, or toward
 * world -X while its speed is below 4.
 */
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using General.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.AI.Controllers.Polygon
{
    public class BotPolygonStandAiLogic : IBotAiLogic
    {
        private const float LookAtSpeed = 10;
        
        private readonly IBot _bot;
        
        public BotPolygonStandAiLogic(IBot bot)
        {
            _bot = bot;
        }
    
        public void CustomUpdate(float deltaTime)
        {
            var direction = _bot.Model.Velocity;

            // A slow or stopped bot falls back to Vector3.left. Because y is zeroed afterwards,
            // the look target always lies level, 100 units out from the bot's position.
            if (direction.magnitude < 4)
            {
                direction = Vector3.left;
            }
            
            direction.y = 0;

            Vector3 target = _bot.Position + direction.normalized * 100;
            
            SetRotationToPosition(target, deltaTime);
        }
        
        private void SetRotationToPosition(Vector3 position, float deltaTime)
        {
            Quaternion fromRotation = Quaternion.Euler(_bot.Model.Rotation);
            Quaternion toRotation = Quaternion.LookRotation(position - _bot.Position);
            // The turn moves LookAtSpeed × deltaTime of the way per frame, so a 0.02 s frame
            // covers 0.2 of the remaining angle.
            Quaternion eulerAngle = Quaternion.Lerp(fromRotation, toRotation, LookAtSpeed * deltaTime);

            _bot.ControllersContainer.AvatarController.SetRotation(new Vector3(0, eulerAngle.eulerAngles.y, 0));
            _bot.WeaponsContainer.CurrentWeapon?.SetRotationToPosition(position);
            _bot.Model.SetLookPoint(position);
        }
        
        public void Dispose()
        {
        }
    }
}

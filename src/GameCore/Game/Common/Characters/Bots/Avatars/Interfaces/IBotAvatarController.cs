/*
 * Declares the bot avatar. It sets position, rotation, velocity, collision, visibility, flashing
 * and walk audio, and toggles the nav mesh agent, whose state NavMeshAgentState reads back. It
 * also jumps, moves toward a target position and can be destroyed.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Bots.Avatars.Enums;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.Avatars.Interfaces
{
    public interface IBotAvatarController : ILogic<EBotAvatarControllerLogicUnit>
    {
        bool NavMeshAgentState { get; }

        void SetPosition(Vector3 position);
        void SetRotation(Vector3 rotation);
        void SetVelocity(Vector3 velocity);
        void SetCollisionState(bool collisionState);
        void SetNavMeshAgentState(bool navMeshAgentState);
        void SetVisible(bool visible);
        void SetFlashing(float flashingTime);
        void SetWalkAudioState(bool state);
        void Jump();
        void SetTargetPosition(Vector3 position);
        /// <summary>
        /// Accepts a null position together with a speed.
        /// </summary>
        void SetIntepolatePosition(Vector3? position, float speed);
        void SetMoveState(bool state);
        void Destroy();
    }
}

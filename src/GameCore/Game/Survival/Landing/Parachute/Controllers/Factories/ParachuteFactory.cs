/*
 * Builds a parachute for a bot or a player. Both overloads create a ParachuteController from the
 * character's animation and hitting controllers plus the shared pool and audio controller, then
 * hand it to one private builder. The builder spawns the pooled parachute prefab at the
 * character's ParachuteParent transform point and leaves it inactive. It then finds the prefab's
 * ParachuteControllerView and binds controller and view through the LBV binder before returning
 * the controller. The caller drives the airdrop through the returned controller.
 */
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.Enums;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Survival.Landing.Parachute.Controllers;
using GameCore.Game.Survival.Landing.Parachute.Interfaces;
using GameCore.Game.Survival.Landing.Parachute.Interfaces.Factories;
using GameCore.Game.Survival.Landing.Parachute.Views;
using System;
using Engine.Extensions.AudioController.Interfaces;
using Engine.LBV.Controllers;
using General.Pool.Interfaces;
using UnityEngine;

namespace GameCore.Game.Survival.Landing.Parachute.Controllers.Factories
{
    public class ParachuteFactory : IParachuteFactory
    {
        /// <summary>
        /// Pool key for the prefab. The spawned object must carry a ParachuteControllerView on its
        /// root, or BuildParashute throws.
        /// </summary>
        private const string ParachutePrefabName = "Parachute";

        private readonly IPoolWrapper _poolWrapper;
        private readonly IAudioController _audioController;

        public ParachuteFactory(IPoolWrapper poolWrapper, IAudioController audioController)
        {
            _poolWrapper = poolWrapper;
            _audioController = audioController;
        }

        public IParachuteController CreateParachute(IBot bot)
        {
            var parachuteController = new ParachuteController(
                bot,
                bot.ControllersContainer.AvatarAnimationController,
                bot.ControllersContainer.AvatarHittingController,
                _poolWrapper,
                _audioController);

            return BuildParashute(bot, parachuteController);
        }
        
        /// <summary>
        /// Bots supply their avatar controllers through ControllersContainer, while players supply
        /// the same two controllers through AvatarsContainer.
        /// </summary>
        public IParachuteController CreateParachute(GameCore.Game.Common.Characters.Player.Interfaces.IPlayer player)
        {
            var parachuteController = new ParachuteController(
                player,
                player.AvatarsContainer.AvatarAnimationController,
                player.AvatarsContainer.AvatarHittingController,
                _poolWrapper,
                _audioController);

            return BuildParashute(player, parachuteController);
        }

        private IParachuteController BuildParashute(ICharacter character, IParachuteController parachuteController)
        {
            var parent = character.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.ParachuteParent.ToString());

            // Spawning under the ParachuteParent transform keeps the parachute attached to the
            // avatar as it moves.
            GameObject parachuteGameObject = _poolWrapper.Spawn(ParachutePrefabName, parent.position, parent.rotation, parent);
            // The parachute stays hidden until the view receives InitializeTimer, which activates
            // it again.
            parachuteGameObject.SetActive(false);

            var view = parachuteGameObject.GetComponent<ParachuteControllerView>();
            if (view == null)
            {
                throw new Exception("Error. View for ParachuteController is null");
            }

            // After binding, controller and view communicate only through events keyed by
            // EParachuteControllerLogicUnit.
            parachuteController.Bind<Enums.EParachuteControllerLogicUnit>(view);

            return parachuteController;
        }
    }
}

/*
 * Steers a bot toward a drop item. It picks the nearest item for which the death-area controller's
 * CheckPointInRadius is true, falls back to the nearest item anywhere, and raises a Moving state
 * at that item's position. The item's OnItemDestroy event clears the target, and the next update
 * searches again. A target for which CheckPointInRadius turns false also causes a new search.
 */
using GameCore.Game.Common.Characters.Bots.AI.Enums;
using GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.DropItems.Interfaces;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using GameCore.Game.Survival.DeathArea.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.AI.States.Logics.Move
{
    class BotAiFindWeaponState : IBotAiState, IUpdatable
    {
        private readonly IBot _bot;
        private readonly IDropItemMediator _dropItemMediator;
        private readonly IDeathAreaController _deathAreaController;

        /// <summary>
        /// The current item. While it is set, this state is subscribed to its OnItemDestroy.
        /// </summary>
        private IDropItem _targetDropitem = null;

        public BotAiFindWeaponState(IBot bot, IDropItemMediator dropItemMediator, IDeathAreaController deathAreaController)
        {
            _bot = bot;
            _dropItemMediator = dropItemMediator;
            _deathAreaController = deathAreaController;
        }

        public void CustomUpdate(float deltaTime)
        {
            // With no items at all, the search repeats on every update and raises nothing.
            if (_targetDropitem == null)
            {
                FindTargetDropItem();
            }
            else if (!_deathAreaController.CheckPointInRadius(_targetDropitem.Position))
            {
                // Reached when the target fails CheckPointInRadius. A target from the fallback
                // search fails it on every update, so the search and its Moving event repeat until
                // an item inside the radius exists.
                FindTargetDropItem();
            }
        }

        private void FindTargetDropItem()
        {
            // Unsubscribes from the previous item before the field is overwritten, so that item's
            // later destruction cannot clear a newer target.
            if (_targetDropitem != null)
            {
                _targetDropitem.OnItemDestroy -= OnTargetDropItemDestroy;
            }

            _targetDropitem = FindTargetDropItemInDeathArea(_dropItemMediator.GetDropItems(), false);
            if (_targetDropitem == null)
            { 
                // Fallback that takes the nearest item regardless of the radius.
                _targetDropitem = FindTargetDropItemInDeathArea(_dropItemMediator.GetDropItems(), true);
            }

            if (_targetDropitem != null)
            {
                _bot.AiModel.RaiseCurrentAiMoveState(EBotAiState.Moving, _targetDropitem.Position);
                _targetDropitem.OnItemDestroy += OnTargetDropItemDestroy;
            }
        }

        private void OnTargetDropItemDestroy()
        {
            _targetDropitem = null;
        }

        /// <summary>
        /// Compares squared distances, which order items the same way as real distances but without
        /// a square root. Example: items at offsets (3,0,4) and (0,0,6) give 25 and 36, so the
        /// first wins. With everywhere set to false, items that fail CheckPointInRadius are
        /// skipped.
        /// </summary>
        private IDropItem FindTargetDropItemInDeathArea(IEnumerable<IDropItem> dropItems, bool everywhere)
        {
            IDropItem result = null;
            var distance = float.MaxValue;

            var botPosition = _bot.Position;
            foreach (var dropItem in dropItems)
            {
                if (everywhere || _deathAreaController.CheckPointInRadius(dropItem.Position))
                {
                    var currentDistance = (dropItem.Position - botPosition).sqrMagnitude;
                    if (currentDistance < distance)
                    {
                        distance = currentDistance;
                        result = dropItem;
                    }
                }
            }
            return result;
        }
    }
}

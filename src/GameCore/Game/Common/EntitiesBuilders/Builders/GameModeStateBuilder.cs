/*
 * Creates the game mode state for the match and initializes it with the local player. Each state
 * gets the container plus only the views its mode uses. Deathmatch gets the player info view, and
 * Survival also gets the death area and aid kits views. Polygon gets the polygon spawn point
 * provider view.
 */
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Polygon.SpawnPoints.Enums;
using General.Enums;
using UnityEngine;
using Zenject;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using GameCore.Game.Survival.DeathArea.Enums;
using GameCore.Game.Common.Inventory.AidKits.Enums;

namespace GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class GameModeStateBuilder : Interfaces.IGameModeStateBuilder
    {
        private DiContainer _container;

        public GameModeStateBuilder(DiContainer container)
        {
            this._container = container;
        }

        public GameCore.Game.Common.Interfaces.IGameModeState BuildGameModeState(EGameMode gameMode, IPlayer player,
            IView<EPlayerInfoLogicUnit> playerInfoView, IView<ESpawnPointProviderPolygonLogicUnit> pointProviderPolygonView, 
            IView<EDeathAreaLogicUnit> deathAreaView, IView<EAidsControllerLogicUnit> aidKitsView)
        {
            GameCore.Game.Common.Interfaces.IGameModeState gameModeState;

            // Views not used by the chosen mode are never passed on, so their values do not matter
            // for that mode.
            switch (gameMode)
            {
                case EGameMode.Deathmatch:
                    gameModeState = new GameCore.Game.Deathmatch.GameModeStateDeathmatch(_container, playerInfoView);
                    break;
                case EGameMode.Survival:
                    gameModeState = new GameCore.Game.Survival.GameModeStateSurvival(_container, deathAreaView, playerInfoView, aidKitsView);
                    break;
                case EGameMode.Polygon:
                    gameModeState = new GameCore.Game.Polygon.GameModeStatePolygon(_container, playerInfoView, pointProviderPolygonView);
                    break;
                default:
                    // Any other mode throws before Initialize, so no state object is returned for
                    // it.
                    throw new System.Exception($"Error. Not implemented for {nameof(EGameMode)}: {gameMode}");
            }

            // Initialize runs right after construction, so every returned state is already tied to
            // the player.
            gameModeState.Initialize(player);

            return gameModeState;
        }
    }
}

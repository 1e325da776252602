/*
 * Sets up and runs the survival game mode. Initialize registers survival implementations in the
 * Zenject container and binds the death-area, player-info and aid-kit controllers to their views.
 * It spawns bots only when the local player is master, then creates and initializes the bot
 * controller, inventory, landing and results operations, and the player-info controller.
 * CustomUpdate forwards frame time to four of these objects, and Dispose releases all five.
 * Initialize must run first, because CustomUpdate and Dispose use the fields it sets without null
 * checks.
 */
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Controllers;
using Engine.LBV.Interfaces;
using General.Enums;
using GameCore.Game.Common.BattleResults.SurvivalResultsOperations.Implementations;
using GameCore.Game.Common.BattleResults.SurvivalResultsOperations.Interfaces;
using GameCore.Game.Common.Characters.Bots.Implementations;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Characters.Player.PlayerInfo;
using GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using GameCore.Game.Common.Characters.Player.PlayerInfo.Interfaces;
using GameCore.Game.Common.Interfaces;
using GameCore.Game.DangerCalculator.Implementations;
using GameCore.Game.DangerCalculator.Interfaces;
using GameCore.Game.Common.InputController.Controllers;
using GameCore.Game.Common.InputController.Interfaces;
using GameCore.Game.Common.Inventory.AidKits.Controllers;
using GameCore.Game.Common.Inventory.AidKits.Enums;
using GameCore.Game.Common.Inventory.AidKits.Interfaces;
using GameCore.Game.Common.RankCalculator.Interfaces;
using GameCore.Game.Common.RewardCalculator.Interfaces;
using GameCore.Game.Survival.DeathArea.Enums;
using GameCore.Game.Survival.DeathArea.Interfaces;
using GameCore.Game.Survival.ItemsCollector.Implementations;
using GameCore.Game.Survival.ItemsCollector.Interfaces;
using GameCore.Game.Survival.Landing.Airplane.Implementations.Factories;
using GameCore.Game.Survival.Landing.Airplane.Interfaces.Factories;
using GameCore.Game.Survival.Operations.Implementations;
using GameCore.Game.Survival.RankCalculator.Implementations;
using GameCore.Game.Survival.RewardCalculator.Implementations;
using Zenject;

namespace GameCore.Game.Survival
{
	public class GameModeStateSurvival : IGameModeState
	{
		private readonly DiContainer _container;

		private readonly IView<EDeathAreaLogicUnit> _deathAreaView;
		private readonly IView<EPlayerInfoLogicUnit> _playerInfoView;
		private readonly IView<EAidsControllerLogicUnit> _aidKitsView;
		
		private IPlayer _localPlayer;
		
		private IInventoryOperationsSurvival _inventoryOperations;
		private ILandingOperationsSurvival _landingOperations;
		private ISurvivalResultsOperations _survivalResultsOperations;
		private IBotSurvivalController _botSurvivalController;
		private IPlayerInfoController _playerInfoController;
		
		public GameModeStateSurvival(DiContainer container, 
			IView<EDeathAreaLogicUnit> deathAreaView,
			IView<EPlayerInfoLogicUnit> playerInfoView,
			IView<EAidsControllerLogicUnit> aidKitsView)
		{
			_container = container;
			_deathAreaView = deathAreaView;
			_playerInfoView = playerInfoView;
			_aidKitsView = aidKitsView;
		}

		public void Initialize(IPlayer localPlayer)
		{
			_localPlayer = localPlayer;
			
			// These bindings must come before the Resolve calls below, since the resolved
			// controllers may depend on them.
			_container.Bind<IInputBuilder>().To<GameInputBuilder>().AsCached();
			_container.Bind<IAirplaneFactory>().To<AirplaneFactory>().AsSingle();
			_container.Bind<IBotSurvivalController>().To<BotSurvivalController>().AsSingle();
			_container.Bind<IRankCalculator>().To<RankCalculatorSurvival>().AsSingle();
			_container.Bind<IRewardCalculator>().To<RewardCalculatorSurvival>().AsSingle();
			_container.Bind<IDangerCalculator>().To<DangerCalculatorSurvival>().AsSingle();
			_container.Bind<IPlayerInfoController>().To<PlayerInfoControllerSurvival>().AsSingle();
			_container.Bind<IAidKitsController>().To<AidKitsController>().AsSingle();
			_container.Bind<IItemsCollector>().To<ItemsCollector.Implementations.ItemsCollector>().AsSingle();
			
			// Because IPlayerInfoController is bound AsSingle, the instance bound to its view here
			// is the same one resolved and initialized later in this method.
			BinderExtension.Bind(_container.Resolve<IDeathAreaController>(), _deathAreaView);
			BinderExtension.Bind(_container.Resolve<IPlayerInfoController>(), _playerInfoView);
			BinderExtension.Bind(_container.Resolve<IAidKitsController>(), _aidKitsView);

			if (_localPlayer.NetworkContainer.NetworkPlayerProperties.LocalPlayerIsMaster)
			{
				IBotManager botManager = _container.Resolve<IBotManager>();
				IConfigsProvider<EConfigProperty> configsProvider = _container.Resolve<IConfigsProvider<EConfigProperty>>();
				
				// One slot is left for the local player. For example, a configured maximum of 20
				// spawns 19 bots, and a maximum of 1 or less spawns none.
				int countSpawnBots = configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInSurvival) - 1;
				for (int i = 0; i < countSpawnBots; i++)
				{
					botManager.CreateSpawnSurvivalBot();
				}
			}
			// This runs on every client, not only on the master, so each client's bot controller
			// is initialized whether or not it spawned bots.
			_botSurvivalController = _container.Resolve<IBotSurvivalController>();
			_botSurvivalController.Initialization();
			
			_inventoryOperations = new InventoryOperationsSurvival(_container);
			_inventoryOperations.Initialize(_localPlayer);
			_landingOperations = new LandingOperationsSurvival(_container);
			// Landing receives the inventory operations object, so inventory must be created and
			// initialized first.
			_landingOperations.Initialize(_localPlayer, _inventoryOperations);
			_survivalResultsOperations = new SurvivalResultsOperations(_container);
			_survivalResultsOperations.Initialize(_localPlayer);
			
			_playerInfoController = _container.Resolve<IPlayerInfoController>();
			_playerInfoController.Initialization(_localPlayer.Model, _localPlayer.StatisticContainer);
		}

		/// <summary>
		/// The results operations object gets no per-frame update; it is only initialized and
		/// disposed.
		/// </summary>
		public void CustomUpdate(float deltaTime)
		{
			_inventoryOperations.CustomUpdate(deltaTime);
			_botSurvivalController.CustomUpdate(deltaTime);
			_landingOperations.CustomUpdate(deltaTime);
			_playerInfoController.CustomUpdate(deltaTime);
		}

		public void Dispose()
		{
			_inventoryOperations.Dispose();
			_survivalResultsOperations.Dispose();
			_landingOperations.Dispose();
			_playerInfoController.Dispose();
			_botSurvivalController.Dispose();
		}
	}
}

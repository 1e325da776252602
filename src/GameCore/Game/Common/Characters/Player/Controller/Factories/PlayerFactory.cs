/*
 * Creates a bare player with a new character model, fresh network, avatar and weapon containers,
 * and an empty inventory. The builder fills in these parts afterward.
 */
using GameCore.Game.Common.Characters.Containers;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace GameCore.Game.Common.Characters.Player.Controller.Factories
{
    public class PlayerFactory : IPlayerFactory
    {
        private readonly IInventoryFactory _inventoryFactory;

        public PlayerFactory(IInventoryFactory inventoryFactory)
        {
            _inventoryFactory = inventoryFactory;
        }

        public IPlayer CreatePlayer(string nickname, bool isLocal)
        {
            var model = new CharacterModel(nickname, 100, 100);
            // The local flag goes to both the player and its network container. Each call creates
            // new container instances, so no two players share one.
            return new Controller.Player(isLocal, model, new NetworkContainer(isLocal),
                                               new AvatarsContainer(), new WeaponsContainer(),
                                               _inventoryFactory.CreateEmptyInventory());
        }
    }
}

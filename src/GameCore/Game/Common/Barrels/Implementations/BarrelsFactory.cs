/*
 * Creates barrels of the Standard type from the info provider's data, either as given or with only
 * the hit points replaced. Each barrel's view is spawned from the pool under the "_BarrelsParent"
 * object, or at the root when that object is missing. A new Barrel is bound to the view and placed
 * at the position. Barrels are not put into the storage here; BarrelsSpawner does that for the
 * ones it makes.
 */
using Engine.Extensions.AudioController.Interfaces;
using Engine.LBV.Controllers;
using GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Data;
using GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Interfaces;
using GameCore.Game.Common.Barrels.Enums;
using GameCore.Game.Common.Barrels.Interfaces;
using GameCore.Game.Common.Barrels.Views;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.GameObjectParentStorage.Interfaces;
using General.Pool.Interfaces;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Barrels.Implementations
{
    public class BarrelsFactory : IBarrelsFactory
    {
        private const string BarrelPrefabName = "Barrel";
        private const string BarrelsParentName = "_BarrelsParent";

        private readonly IPoolWrapper _poolWrapper;
        private readonly IGameObjectParentStorage _parentStorage;
        private readonly IBarrelsInfoDataProvider _barrelsInfoDataProvider;
        private readonly IBarrelsStorage _barrelsStorage;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IAudioController3D _audioController;
        private readonly INetworkEventSystem _networkEventSystem;

        public BarrelsFactory(IPoolWrapper poolWrapper, IGameObjectParentStorage parentStorage,
            IBarrelsInfoDataProvider barrelsInfoDataProvider, IBarrelsStorage barrelsStorage,
            ICharactersStorage charactersStorage, IAudioController3D audioController, INetworkEventSystem networkEventSystem)
        {
            _poolWrapper = poolWrapper;
            _parentStorage = parentStorage;
            _barrelsInfoDataProvider = barrelsInfoDataProvider;
            _barrelsStorage = barrelsStorage;
            _charactersStorage = charactersStorage;
            _audioController = audioController;
            _networkEventSystem = networkEventSystem;
        }

        public IBarrel CreateBarrelStart()
        {
            // Made at the origin; the caller moves it afterwards, as BarrelsSpawner does with its
            // spawn point.
            var data = _barrelsInfoDataProvider.GetBarrelData(EBarrelType.Standard);
            return CreateBarrel(Vector3.zero, data);
        }

        public IBarrel CreateBarrel(Vector3 position, int hp)
        {
            var data = _barrelsInfoDataProvider.GetBarrelData(EBarrelType.Standard);
            // A new BarrelsData with the Standard type's values except Hp: a barrel created with
            // 40 hp keeps the standard MaxDamage and Radius.
            var barrelData = new BarrelsData { Type = data.Type, Hp = hp, MaxDamage = data.MaxDamage, Radius = data.Radius };
            return CreateBarrel(position, barrelData);
        }

        private IBarrel CreateBarrel(Vector3 position, BarrelsData data)
        {
            var parent = _parentStorage.GetGameObject(BarrelsParentName);
            var view = _poolWrapper.Spawn(BarrelPrefabName, position, parent != null ? parent.transform : null)
                .GetComponent<BarrelView>();

            var barrel = new Barrel(_barrelsStorage, data, _charactersStorage, _audioController, _networkEventSystem);
            // Bound before SetPosition, so the view is attached when the position is set;
            // BarrelView moves its transform on the SetPosition event.
            barrel.Bind(view);
            barrel.SetPosition(position);
            return barrel;
        }
    }
}

/*
 * Moves a player to a spawn point: resets position, rotation and hp, marks it spawned, can grant
 * invulnerability, and reveals other players. SpawnPlayerWithFade locks input and hides the
 * player, then runs the spawn inside the screen fade callback. Input is unlocked at the end of
 * Spawn. Spawns in this class are not sent over the network.
 */
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.InputController.Interfaces;
using Network.Interfaces;
using General.ScreenFade.Interfaces;

namespace GameCore.Game.Common.Characters.Player.Controller
{
    public class PlayerSpawnerBehaviorBase : IPlayerSpawnerBehavior
    {
        private const string RpcOnPlayerSpawnName = "OnPlayerSpawn";

        private readonly IInputController _inputController;
        private readonly IScreenFadeController _screenFadeController;
        private readonly IHudController _hudController;
        private readonly ICharactersStorage _charactersStorage;

        public PlayerSpawnerBehaviorBase(IScreenFadeController screenFadeController,
                                         ICharactersStorage charactersStorage,
                                         IInputController inputController, IHudController hudController)
        {
            _inputController = inputController;
            _screenFadeController = screenFadeController;
            _hudController = hudController;
            _charactersStorage = charactersStorage;
        }

        /// <summary>
        /// Input stays locked and the player stays hidden until the fade callback runs Spawn.
        /// onSpawning runs before the player is moved.
        /// </summary>
        public void SpawnPlayerWithFade(IPlayer player, SpawnPointInfo spawnPoint, bool invulnerability,
                                        System.Action onSpawning)
        {
            _inputController.SetInputLockState(true);
            player.AvatarsContainer.AvatarController.SetVisible(false);
            player.AvatarsContainer.AvatarController.SetCollisionState(false);
            player.WeaponsContainer.SetWeaponsVisibleState(false);

            _screenFadeController.BeginFastFade(() =>
                                                {
                                                    onSpawning?.Invoke();
                                                    SpawnPlayer(player, spawnPoint, invulnerability);
                                                    // Any aim left over from before the spawn is stopped
                                                    // on the current weapon, if the player has one.
                                                    player.WeaponsContainer.CurrentWeapon?.AimBehavior.StopAim();

                                                    // The fade is finished only after the spawn steps
                                                    // have run.
                                                    _screenFadeController.FinishFastFade();
                                                });
        }

        public void SpawnPlayer(IPlayer player, SpawnPointInfo spawnPoint, bool invulnerability)
        {
            Spawn(player, spawnPoint, false, invulnerability);
        }

        /// <summary>
        /// Uses the same steps as a normal spawn but never grants invulnerability.
        /// </summary>
        public void SpawnPlayerAirdrop(IPlayer player, SpawnPointInfo spawnPoint)
        {
            Spawn(player, spawnPoint, true, false);
        }

        private void Spawn(IPlayer player, SpawnPointInfo spawnPoint, bool isAirdropSpawn, bool invulnerability)
        {
            // Position and rotation are set before hp and Spawn, so the player reappears already
            // at the spawn point.
            player.Model.SetPosition(spawnPoint.Position, true);
            player.AvatarsContainer.AvatarController.SetRotation(spawnPoint.Rotation.eulerAngles);
            player.Model.SetHp(player.Model.MaxHp);

            player.Spawn();

            if (invulnerability)
                player.StartInvulnerability();

            // Remote players are revealed before input is unlocked.
            ShowRemotePlayers();
            _inputController.SetInputLockState(false);
        }

        /// <summary>
        /// Turns on weapons, visibility and collision for every stored player except a local
        /// non-bot one, which undoes the hidden state remote players are built with. Characters
        /// that are not IPlayer are skipped. OnWeaponChange is called so the animation matches the
        /// current weapon.
        /// </summary>
        private void ShowRemotePlayers()
        {
            var characters = _charactersStorage.GetCharacters();

            foreach (var character in characters)
            {
                if (character.IsLocal && !character.IsBot)
                    continue;

                if (!(character is IPlayer player))
                    continue;

                player.WeaponsContainer.SetWeaponsVisibleState(true);
                player.AvatarsContainer.AvatarController.SetVisible(true);
                player.AvatarsContainer.AvatarController.SetCollisionState(true);
                player.AvatarsContainer.AvatarAnimationController.OnWeaponChange();
            }
        }
    }
}

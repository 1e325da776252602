/*
 * Flashes a hit marker on the HUD for 0.2 seconds whenever the local character damages another
 * character. Inititalize attaches a damage handler to every character already in storage, then
 * follows additions and removals, and starts with the marker hidden. Each damage event compares
 * the damage owner with the local character and may call ShowHitCrosshair, which resets the timer.
 * CustomUpdate has to be driven every frame by the caller; it counts the timer down and hides the
 * marker once it runs out.
 */
using System.Collections.Generic;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.CrosshairHit.Interfaces;
using GameCore.Game.Common.HudController.Enums;
using GameCore.Game.Common.HudController.Interfaces;

namespace GameCore.Game.Common.CrosshairHit.Controllers
{
    public class CrosshairHitController : ICrosshairHitController
    {
        private const float ShowTime = 0.2f;

        private readonly ICharactersStorage _charactersStorage;
        private readonly IHudController _hudController;
        /// <summary>
        /// Holds the exact lambda attached to each character, because an anonymous handler can only
        /// be detached through the same delegate instance.
        /// </summary>
        private readonly Dictionary<ICharacter, OnHitDelegate> _subscriptions = new Dictionary<ICharacter, OnHitDelegate>();

        private float _timeLeft;

        public CrosshairHitController(ICharactersStorage charactersStorage, IHudController hudController)
        {
            _charactersStorage = charactersStorage;
            _hudController = hudController;
        }

        public void Inititalize()
        {
            foreach (var character in _charactersStorage.GetCharacters())
                OnAddCharacter(character);

            _charactersStorage.OnAddCharacter += OnAddCharacter;
            _charactersStorage.OnRemoveCharacter += OnRemoveCharacter;
            _hudController.SetElementState(EHudControllerElement.CrosshireHit, false);
        }

        public void ShowHitCrosshair()
        {
            // A new hit restarts the full 0.2 s instead of adding to what is left.
            _timeLeft = ShowTime;
            _hudController.SetElementState(EHudControllerElement.CrosshireHit, true);
        }

        public void CustomUpdate(float deltaTime)
        {
            // While idle the timer is not touched, so the hide call runs once per show; with
            // deltaTime 0.05 the marker is hidden after about four frames.
            if (_timeLeft <= 0f)
                return;

            _timeLeft -= deltaTime;
            if (_timeLeft <= 0f)
                _hudController.SetElementState(EHudControllerElement.CrosshireHit, false);
        }

        private void OnAddCharacter(ICharacter character)
        {
            // A character added twice keeps a single handler, so one hit never fires twice.
            if (_subscriptions.ContainsKey(character))
                return;

            // The lambda captures the damaged character so the check below can exclude
            // self-damage.
            OnHitDelegate onHit = (hitType, damageType, weaponType, damageOwnerId, damage) =>
                OnCharacterTakeDamage(character, damageOwnerId);
            character.Model.OnTakeDamage += onHit;
            _subscriptions.Add(character, onHit);
        }

        private void OnRemoveCharacter(ICharacter character)
        {
            if (!_subscriptions.TryGetValue(character, out var onHit))
                return;

            character.Model.OnTakeDamage -= onHit;
            _subscriptions.Remove(character);
        }

        private void OnCharacterTakeDamage(ICharacter character, int damageOwnerId)
        {
            var localCharacter = _charactersStorage.GetLocalCharacter();
            // Nothing shows without a local character, and damage the local character deals to
            // itself is ignored.
            if (localCharacter != null && damageOwnerId == localCharacter.Id && character.Id != localCharacter.Id)
                ShowHitCrosshair();
        }
    }
}

/*
 * Unity side of a barrel, driven through its binder. It follows position events and reports bullet
 * collisions as Hit. On Explode it hides the model, shows the effect and destroys itself after 2
 * seconds; Despawn destroys it at once.
 */
using System.Linq;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Barrels.Enums;
using GameCore.Game.Common.Inventory.Bullets.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Barrels.Views
{
    public class BarrelView : MonoBehaviour, IView<EBarrelLogicUnit>
    {
        private const float DestroyDelay = 2f;

        [SerializeField] private GameObject _model;
        [SerializeField] private GameObject _explosionEffect;

        private IBinder<EBarrelLogicUnit> _binder;
        private bool _isDespawned;

        public void BinderInitialize(IBinder<EBarrelLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerVector3(EBarrelLogicUnit.SetPosition, position => transform.position = position);
            _binder.AddListenerObject(EBarrelLogicUnit.Explode, Explode);
            _binder.AddListenerObject(EBarrelLogicUnit.Despawn, o => Despawn(0f));
            // The effect starts hidden, so it shows only after Explode.
            _explosionEffect.SetActive(false);
        }

        private void OnCollisionEnter(Collision collision)
        {
            var bullet = collision.gameObject.GetComponents<IBullet>().FirstOrDefault();
            // Hits stop once despawning has begun, including the 2 seconds before destruction.
            if (bullet != null && !_isDespawned)
                _binder.InvokeEvent(EBarrelLogicUnit.Hit, bullet);
        }

        private void Explode(object someObject)
        {
            _model.SetActive(false);
            _explosionEffect.SetActive(true);
            Despawn(DestroyDelay);
        }

        private void Despawn(float delay)
        {
            // The flag makes DespawnFromView and Destroy happen once, even if both Explode and
            // Despawn arrive.
            if (_isDespawned)
                return;

            _isDespawned = true;
            _binder.InvokeEvent(EBarrelLogicUnit.DespawnFromView);
            Destroy(gameObject, delay);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}

/*
 * Shows the parachute and times its opening. InitializeTimer activates the object with the canopy
 * hidden, and Update adds frame time until the limit sent by the controller is reached. It then
 * shows the canopy, reports ParashuteOpened once, and tints every listed renderer with one
 * randomly chosen color. The Destroy event returns the object to the pool sent with it.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Survival.Landing.Parachute.Enums;
using General.Pool.Interfaces;
using UnityEngine;

namespace GameCore.Game.Survival.Landing.Parachute.Views
{
    public class ParachuteControllerView : MonoBehaviour, IView<EParachuteControllerLogicUnit>
    {
        [SerializeField] private GameObject _parachuteElement;
        [SerializeField] private MeshRenderer[] _meshRenderer;
        [SerializeField] private Color[] _colors;

        private IBinder<EParachuteControllerLogicUnit> _binder;
        
        private bool _isTimerInitialized = false;
        
        private float _timer = 0;
        private float _timerMaxValue = 0;

        public void BinderInitialize(IBinder<EParachuteControllerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EParachuteControllerLogicUnit.InitializeTimer, InitializeTimer);
            _binder.AddListenerObject(EParachuteControllerLogicUnit.Destroy, Despawn);
        }

        private void InitializeTimer(object someObject)
        {
            // Unboxing needs a boxed float, which InitializeAirdrop sends. Any other boxed type
            // throws InvalidCastException.
            _timerMaxValue = (float)someObject;
            _timer = 0;
            gameObject.SetActive(true);
            _parachuteElement.SetActive(false);
            _isTimerInitialized = true;
        }

        private void Update()
        {
            if(_isTimerInitialized)
            {
                _timer += Time.deltaTime;
                // The >= check means a limit of 0 opens on the first Update after initialization.
                if(_timer >= _timerMaxValue)
                {
                    _parachuteElement.SetActive(true);
                    // Clearing the flag before invoking keeps the open event to one per
                    // InitializeTimer.
                    _isTimerInitialized = false;
                    _binder.InvokeEvent(EParachuteControllerLogicUnit.ParashuteOpened, null);
                    
                    // Random.Range with int bounds excludes the upper bound, so with three colors
                    // the index is 0, 1 or 2.
                    var color = _colors[Random.Range(0, _colors.Length)];

                    foreach (MeshRenderer meshRenderer in _meshRenderer)
                    {
                        // Reading material gives each renderer its own instance, so the tint does
                        // not spread to other parachutes sharing the asset.
                        meshRenderer.material.SetColor("_Color", color);
                    }
                }
            }
        }

        private void Despawn(object someObject)
        {
            IPoolWrapper pool = (IPoolWrapper) someObject;
            pool.Despawn(gameObject);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}

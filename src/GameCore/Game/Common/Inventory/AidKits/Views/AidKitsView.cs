/*
 * Shows the progress of the aid kit in use as the fill of a HUD image. The controller's binder
 * events set or clear the tracked kit, and Update copies the kit's Progress into the fill each
 * frame. Once Progress reaches about 1, tracking stops and the fill is reset.
 */
using System;
using Engine.Extensions.Unity;
using Engine.LBV.Interfaces;
using GameCore;
using GameCore.Game.Common.HudController.Enums;
using GameCore.Game.Common.Inventory.AidKits.Enums;
using GameCore.Game.Common.Inventory.AidKits.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Common.Inventory.AidKits.Views
{
    public class AidKitsView : MonoBehaviour, IView<EAidsControllerLogicUnit>
    {
        [SerializeField] private Image _hpFillImage;

        private IAidKit _currentAidKit;
        private IBinder<EAidsControllerLogicUnit> _binder;

        public void BinderInitialize(IBinder<EAidsControllerLogicUnit> binder)
        {
            _binder = binder;
            // Listeners are registered only here, so the view shows nothing until BinderInitialize
            // has run.
            _binder.AddListenerObject(EAidsControllerLogicUnit.StartAidButtonAnimation, StartAidButtonAnimation);
            _binder.AddListenerObject(EAidsControllerLogicUnit.StopAidButtonAnimation, StopAidButtonAnimation);
        }
        
        private void StartAidButtonAnimation(object someObject)
        {
            // The payload is the kit sent with StartAidButtonAnimation; an object that is not an
            // IAidKit would make the cast throw.
            _currentAidKit = (IAidKit)someObject;
        }

        private void StopAidButtonAnimation(object someObject)
        {
            _currentAidKit = null;
            _hpFillImage.fillAmount = 0f;
        }

        private void Update()
        {
            if (_currentAidKit != null)
            {
                _hpFillImage.fillAmount = _currentAidKit.Progress;

                // Stops tracking once Progress is within 0.01 of 1, for example 0.995, so the bar
                // empties on completion even without a stop event.
                if (_currentAidKit.Progress.AlmostEquals(1f, 0.01f))
                {
                    _currentAidKit = null;
                    _hpFillImage.fillAmount = 0f;
                }
            }
        }
        
        public void OnDestroy()
        {
            // The null-conditional call covers a view that is destroyed before BinderInitialize
            // has run.
            _binder?.Dispose();
        }
    }
}

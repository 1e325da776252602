/*
 * MonoBehaviour that shows the kill-camera UI by handling binder events. Show and Hide set the
 * canvas group alpha to 1 or 0, SetKillText writes the text, and SetWeaponIcon swaps in the
 * sprite. The binder is disposed when the object is destroyed.
 */
using GameCore.Game.Common.KillCamera.Enum;
using Engine.LBV.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Common.KillCamera.View
{
    public class KillCameraView : MonoBehaviour, IView<EKillCameraLogicUnit>
    {
        [SerializeField]
        private CanvasGroup _canvasGroup;
        
        [SerializeField]
        private Image _weaponIcon;
        
        [SerializeField]
        private Text _textKillName;

        private IBinder<EKillCameraLogicUnit> _binder;

        public void BinderInitialize(IBinder<EKillCameraLogicUnit> binder)
        {
            _binder = binder;
            binder.AddListenerObject(EKillCameraLogicUnit.Show, Show);
            binder.AddListenerObject(EKillCameraLogicUnit.Hide, Hide);
            binder.AddListenerObject(EKillCameraLogicUnit.SetKillText, SetKillText);
            binder.AddListenerObject(EKillCameraLogicUnit.SetWeaponIcon, SetWeaponIcon);
        }
        
        private void Show(object someObject)
        {
            _canvasGroup.alpha = 1f;
        }

        private void Hide(object someObject)
        {
            // Only the alpha changes; the canvas group's other settings stay as they are.
            _canvasGroup.alpha = 0f;
        }

        private void SetKillText(object someObject)
        {
            // A payload that is not a string sets the text to null.
            _textKillName.text = someObject as string;
        }

        private void SetWeaponIcon(object someObject)
        {
            var icon = someObject as Sprite;
            // A null or non-Sprite payload leaves the previous icon in place.
            if (icon != null)
            {
                _weaponIcon.sprite = icon;
                _weaponIcon.preserveAspect = true;
            }
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}

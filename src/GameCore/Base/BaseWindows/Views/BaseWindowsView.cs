/*
 * Shows or hides the base windows by toggling a CanvasGroup when the binder raises Open or Close.
 * The GameObject stays active the whole time, and only visibility and input handling change.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Base.BaseWindows.Enums;
using UnityEngine;

namespace GameCore.Base.BaseWindows.Views
{
    public class BaseWindowsView : MonoBehaviour, IView<EBaseWindowsLogicUnit>
    {
        #region Fields

        [SerializeField] private CanvasGroup _canvasGroup;
        
        private IBinder<EBaseWindowsLogicUnit> _binder;

        #endregion
        
        
        #region Methods
        
        /// <summary>
        /// Registers the Open and Close handlers for this view. Their object argument is ignored.
        /// </summary>
        public void BinderInitialize(IBinder<EBaseWindowsLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EBaseWindowsLogicUnit.Open, Open);
            _binder.AddListenerObject(EBaseWindowsLogicUnit.Close, Close);
        }
        

        private void Open(object someObject)
        {
            _canvasGroup.alpha = 1.0f;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
        }

        private void Close(object someObject)
        {
            // Alpha zero alone would still let the group catch clicks, so interactable and
            // blocksRaycasts are cleared as well.
            _canvasGroup.alpha = 0.0f;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
        }
        
        /// <summary>
        /// The null check covers a view that is destroyed before BinderInitialize runs.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
        
        #endregion
    }
}

/*
 * Unity view that fades a canvas group in and out for the purchase-in-progress overlay when the
 * controller sends Show or Close events.
 */
using Engine.LBV.Interfaces;
using GameCore.Lobby.PurchaseInProgress.Enums;
using Unity.Components;
using UnityEngine;

namespace GameCore.Lobby.PurchaseInProgress.Views
{
    public class PurchaseInProgressView : MonoBehaviour, IView<EPurchaseInProgressLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;

        private CanvasGroupFader _canvasGroupFader;
        private IBinder<EPurchaseInProgressLogicUnit> _binder;

        private void Awake()
        {            
            // Created in Awake from the inspector-assigned canvas group, and used by Update on
            // every frame.
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);
        }

        public void BinderInitialize(IBinder<EPurchaseInProgressLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EPurchaseInProgressLogicUnit.Show, Show);
            _binder.AddListenerObject(EPurchaseInProgressLogicUnit.Close, Close);
        }

        private void Update()
        {
            // Advances the fader once per frame by that frame's elapsed time.
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        private void Show(object someObject)
        {            
            _canvasGroupFader.Show();
        }

        private void Close(object someObject)       
        {            
            _canvasGroupFader.Hide();
        }        

        public void OnDestroy()
        {
            _binder?.Dispose();            
        }
    }
}

/*
 * Container for the task rows: the controller sends each spawned row's Transform through the
 * binder, and this view reparents it under _parent.
 */
using Engine.LBV.Interfaces;
using General.DailyTasks.Lobby.Enums;
using UnityEngine;

namespace General.DailyTasks.Lobby.Views
{
    public class DailyTasksWindowView : MonoBehaviour, IView<EDailyTasksWindowLogicUnit>
    {
        [SerializeField]
        private Transform _parent;

        private IBinder<EDailyTasksWindowLogicUnit> _binder;

        public void BinderInitialize(IBinder<EDailyTasksWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EDailyTasksWindowLogicUnit.AttachObject, AttachObject);
        }

        private void AttachObject(object someObject)
        {
            var transform = someObject as Transform;
            // SetParent keeps the world transform by default, so the scale is reset to one
            // afterwards.
            transform.SetParent(_parent);
            transform.localScale = Vector3.one;
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}

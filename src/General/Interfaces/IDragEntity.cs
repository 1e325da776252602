using System;
using General.Enums;
using Engine.Extensions.Unity.Interfaces;
using UnityEngine.EventSystems;

namespace General.Interfaces
{
    /// <summary>
    ///     Интерфейс перетаскиваемого объекта.
    /// </summary>
    public interface IDragEntity : IBeginDragHandler, IDragHandler, IEndDragHandler, IUpdatable
    {
        /// <summary>
        ///     Уставливает желаемое состояние перетаскиваемого объекта.
        /// </summary>
        /// <param name="state">Состояние перетаскиваемого объекта.</param>
        void SetMoveState(EDragEntityMoveState state);

        /// <summary>
        ///     Устанавливает желаемое количество элементов для перетаскивания.
        /// </summary>
        /// <param name="count">Количество элементов для перетаскивания.</param>
        void SetItemsCount(int count);

        /// <summary>
        /// A stored callback rather than an event, so callers pass one Action. Begin, drag and end
        /// calls come from Unity's EventSystem through the handler interfaces this inherits.
        /// </summary>
        void SetOnDraggingItemThrown(Action onItemThrown);
    }
}

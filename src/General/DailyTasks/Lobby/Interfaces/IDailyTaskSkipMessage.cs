using System;
using General.DailyTasks.Lobby.Enums;
using General.Enums;
using Engine.LBV.Interfaces;

namespace General.DailyTasks.Lobby.Interfaces
{
    /// <summary>
    ///     Предупреждение о скипе ежедневного задания.
    /// </summary>
    public interface IDailyTaskSkipMessage : IDisposable, ILogic<EDailyTaskSkipMessageLogicUnit>
    {
        /// <summary>
        ///     Показывает окно предупреждения с заданными параметрами и сообщением, либо без с сообщением от задания.
        /// </summary>
        /// <param name="skipCurrency">Валюта, которой можно скипнуть задание.</param>
        /// <param name="skipPrice">Цена скипа.</param>
        /// <param name="complitedCurrency">Валюта, которой можно выполнить задание.</param>
        /// <param name="complitedPrice">Цена выполнения задания.</param>
        /// <param name="onClosed">Делегат закрытия.</param>
        void Show(
            ECurrencyType skipCurrency,
            int skipPrice,
            ECurrencyType complitedCurrency,
            int complitedPrice,
            Action<bool> onClosed);

        /// <summary>
        ///     Скрывает окно.
        /// </summary>
        void Close();
    }
}

using System;
using General.Shop.Bank.Enums;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;

namespace General.Shop.Bank.Interfaces
{
    /// <summary>
    ///     Контроллер окна магазина банка.
    /// </summary>
    public interface IShopBankController: ILogic<EShopBankLogicUnit>, IWindow, IDisposable
    {
        /// <summary>
        ///     Инициализация окна.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Подписывает окно на результат его работы.
        /// </summary>
        /// <param name="onWindowResult">Комманда на которую необходимо подписаться.</param>
        void SubscribeWindowResult(Action<EShopBankWindowResult> onWindowResult);
    }
}

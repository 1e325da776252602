/*
 * Offerwall window logic: Show takes the offer to display and a bool callback for when the window
 * closes; Close takes no arguments.
 */
using System;
using General.Offerwall.Common.Enums;
using General.Offerwall.Storage.Data;
using Engine.LBV.Interfaces;

namespace General.Offerwall.Common.Interfaces
{
    #region

    #endregion

    public interface IOfferwallWindowController : ILogic<EOfferwallWindowLogicUnit>, IDisposable
    {
        void Show(OfferItemData offerItem, Action<bool> onWindowClose);

        void Close();
    }
}

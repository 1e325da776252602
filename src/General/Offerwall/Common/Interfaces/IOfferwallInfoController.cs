/*
 * Logic controller for the offerwall button. It takes a press callback and a show flag, can show
 * an OfferItemData or hide the button, and is disposable.
 */
using System;
using General.Offerwall.Common.Enums;
using General.Offerwall.Storage.Data;
using Engine.LBV.Interfaces;

namespace General.Offerwall.Common.Interfaces
{
    #region

    #endregion

    public interface IOfferwallInfoController : ILogic<EOfferwallInfoLogicUnit>, IDisposable
    {
        void SetOnOfferwallButtonPress(Action onButtonPress);

        void SetIsShowOfferwall(bool state);

        void ShowButton(OfferItemData offer);

        void HideButton();
    }
}

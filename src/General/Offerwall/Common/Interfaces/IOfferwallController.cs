/*
 * Offerwall entry point with Initialize and a subscription to a bool result callback.
 */
using System;

namespace General.Offerwall.Common.Interfaces
{
    #region

    #endregion

    public interface IOfferwallController
    {
        void Initialize();

        void SubscribeOfferwallResultState(Action<bool> offerwallState);
    }
}

/*
 * Updatable connector that takes an array of candidate cloud regions and a completion callback.
 */
using Engine.Extensions.Unity.Interfaces;

namespace General.AutoConnector.Interfaces
{
    #region

    #endregion

    public interface IAutoConnector : IUpdatable
    {
        void ConnectToBestServer(CloudRegionCode[] regions, System.Action onComplete);
    }
}

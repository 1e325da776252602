/*
 * Connects the player to a network lobby, retrying until it succeeds. ConnectToBestServer only
 * configures the connector, stores the regions and the completion callback, and raises a flag; the
 * attempt itself starts on the next CustomUpdate tick, which clears the flag and calls TryConnect.
 * TryConnect chains name server, region choice, game server, nickname and lobby join through
 * callbacks. Every failure callback raises the flag again, so a failed step restarts the whole
 * chain on the following tick. The region comes from SharedData if one is saved; otherwise the
 * fastest pinged region is chosen and saved.
 */
using System.Linq;
using Engine.Extensions.Unity.Interfaces;
using Network.Interfaces;
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Interfaces;
using GameCore.Shared;
using General.AutoConnector.Interfaces;

namespace General.AutoConnector.Controllers
{
    public class AutoConnector : IAutoConnector, IUpdatable
    {
        private readonly INetworkConnector _networkConnector;
        private readonly INetworkPingProvider<CloudRegionCode> _networkPingProvider;
        private readonly SharedData _sharedData;
        private readonly IAnalyticsEvents _analytics;

        /// <summary>
        /// Retry flag read by CustomUpdate; it is set by ConnectToBestServer and by every failure
        /// callback.
        /// </summary>
        private bool _tryConnect = false;

        private System.Action _onComplete;
        private CloudRegionCode[] _regions;
        private CloudRegionCode _bestPingRegion;
        
        public AutoConnector(INetworkConnector networkConnector, INetworkPingProvider<CloudRegionCode> networkPingProvider, SharedData sharedData, 
            IAnalyticsEvents analytics)
        {
            _networkConnector = networkConnector;
            _networkPingProvider = networkPingProvider;
            _sharedData = sharedData;
            _analytics = analytics;
        }

        /// <summary>
        /// Non-blocking: nothing connects until CustomUpdate runs, so the owner must tick this
        /// object.
        /// </summary>
        public void ConnectToBestServer(CloudRegionCode[] regions, System.Action onComplete)
        {
            _networkConnector.Configure("Jsons/PhotonConfig");

            _regions = regions;
            _onComplete = onComplete;
            _tryConnect = true;
        }

        private void TryConnect()
        {
            _networkConnector.ConnectToNameServer(()=>
            {
                // CloudRegionCode.none means no region is saved yet. After the first successful
                // ping the saved region is reused, and later runs skip pinging.
                if (_sharedData.PreferredRegion == CloudRegionCode.none)
                {
                    _networkPingProvider.GetPings(_regions, regionPings =>
                    {
                        if (regionPings != null)
                        {
                            // Sorts ascending by ping, so the first key is the fastest region; for
                            // example {eu: 80, us: 120} picks eu.
                            var orderedPings = regionPings.OrderBy(k => k.Value);
                            _bestPingRegion = orderedPings.FirstOrDefault().Key;

                            // Saves the choice before connecting, so a retry after a later failure
                            // reuses this region instead of pinging again.
                            _sharedData.PreferredRegion = _bestPingRegion;
                            _sharedData.Save();
                            _analytics.SendEventPreferredRegion(_sharedData.PreferredRegion);

                            _networkConnector.ConnectToGameServer(_bestPingRegion, ()=>
                            {
                                _networkConnector.SetNickname(_sharedData.PlayerNickname);
                                _networkConnector.ConnectAndJoinLobby("lobby", _onComplete, SetTryConnect);
                            }, SetTryConnect);
                        }
                        else
                        {
                            // No ping results counts as a failure and schedules a retry.
                            SetTryConnect();
                        }
                    }, 3f);
                }
                else
                {
                    _networkConnector.ConnectToGameServer(_sharedData.PreferredRegion, ()=>
                    {
                        _networkConnector.SetNickname(_sharedData.PlayerNickname);
                        _networkConnector.ConnectAndJoinLobby("lobby", _onComplete, SetTryConnect);
                    }, SetTryConnect);
                }
            }, SetTryConnect);
        }

        private void SetTryConnect()
        {
            _tryConnect = true;
        }
        
        /// <summary>
        /// Clears the flag before calling TryConnect, so each raise of the flag causes exactly one
        /// attempt, even if a failure callback raises it again during the call.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            if (_tryConnect)
            {
                _tryConnect = false;
                TryConnect();
            }
        }
    }
}

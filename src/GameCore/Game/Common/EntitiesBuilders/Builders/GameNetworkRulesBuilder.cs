/*
 * Sets up the match's network disconnect rules once, based on the ping measured when Build runs.
 * If ping is above the configured maximum, it turns off ping-based disconnects, makes the
 * background timeout unlimited and sets a network property. Otherwise it applies the configured
 * background timeout and ping limits, and makes the timeout follow ad display.
 */
using General.Enums;
using UnityEngine;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.PluginWrappers.Advertisings.Interfaces;
using Network.Interfaces;

namespace GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class GameNetworkRulesBuilder : GameCore.Game.Common.EntitiesBuilders.Interfaces.INetworkDisconnectBuilder
    {
        private IConfigsProvider<EConfigProperty> _configsProvider;
        private INetworkDiconnectObserver _networkDisconnectObserver;
        private IAds _ads;
        private INetworkPingProvider<CloudRegionCode> _networkPingProvider;
        private INetworkProperties _networkProperties;

        public GameNetworkRulesBuilder(IConfigsProvider<EConfigProperty> configsProvider, INetworkDiconnectObserver networkDisconnectObserver, IAds ads, 
            INetworkPingProvider<CloudRegionCode> networkPingProvider, INetworkProperties networkProperties)
        { 
            _configsProvider = configsProvider;
            _networkDisconnectObserver = networkDisconnectObserver;
            _ads = ads;
            _networkPingProvider = networkPingProvider;
            _networkProperties = networkProperties;
        }

        public void Build()
        {
            var maxPing = _configsProvider.GetIntegerValue(EConfigProperty.MaxPingForOnlinePlay);
            var disconnectPauseTimeout = _configsProvider.GetIntegerValue(EConfigProperty.DisconnectApplicationPauseTimeoutGame);

            // Ping is sampled only here; later ping changes do not move the game between the two
            // branches.
            if (_networkPingProvider.GetPing() > maxPing)
            {
                Debug.LogError("High ping! The game is in a closed room. Disable by ping - disabled.");
                _networkDisconnectObserver.SetDisconnectByPingEnable(false);
                // With float.MaxValue as the timeout, sending the app to the background
                // effectively never triggers a disconnect.
                _networkDisconnectObserver.SetDisconnectBackgroundTimeout(float.MaxValue);
                // No ad callback is registered in this branch; the timeout stays unlimited whether
                // or not an ad is shown.
                _networkProperties.SetProperty("C4", "TRUE");
            }
            else
            {
                _networkDisconnectObserver.SetDisconnectBackgroundTimeout(disconnectPauseTimeout);
                _networkDisconnectObserver.SetDisconnectByPingEnable(_configsProvider.GetBooleanValue(EConfigProperty.DisconnectByPingEnable));
                _networkDisconnectObserver.SetMaxPingForDisconnect(_configsProvider.GetIntegerValue(EConfigProperty.DisconnectMaxPing),
                    _configsProvider.GetFloatValue(EConfigProperty.DisconnectMaxPingTimeOut));
                // While an ad is open the background timeout becomes unlimited; when it closes,
                // the configured integer timeout (converted to float) is restored.
                _ads.SetOnShowAd(adIsOpen => _networkDisconnectObserver.SetDisconnectBackgroundTimeout(adIsOpen ? float.MaxValue : disconnectPauseTimeout));
            }
        }
    }
}

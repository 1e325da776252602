/*
 * Pings Photon cloud regions in a coroutine and hands back a map from each region to its ping.
 * Dispose stops any ping run still in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Network.Interfaces;
using UnityEngine;

namespace Network.PhotonCloud
{
    public class PhotonPingProvider : MonoBehaviour, INetworkPingProvider<CloudRegionCode>
    {
        public void GetPings(CloudRegionCode[] regions, Action<IDictionary<CloudRegionCode, int>> getPingCallbacks, float timeOut = 3f)
        {
            StartCoroutine(PingRegions(regions, getPingCallbacks, timeOut));
        }

        public int GetPing()
        {
            return PhotonNetwork.GetPing();
        }

        public void Dispose()
        {
            StopAllCoroutines();
        }

        private IEnumerator PingRegions(CloudRegionCode[] regions, Action<IDictionary<CloudRegionCode, int>> onPinged, float timeOut)
        {
            var pingManager = new PhotonPingManager();
            // A null array counts as empty, none is removed, and duplicates collapse, so each
            // region is pinged once.
            var pinged = (regions ?? new CloudRegionCode[0])
                .Where(code => code != CloudRegionCode.none)
                .Distinct()
                .Select(code => new Region { Code = code })
                .ToArray();

            foreach (var region in pinged)
                StartCoroutine(pingManager.PingSocket(region));

            // Waits until the manager reports done or the timeout runs out in real time. Example:
            // a timeout of 3 started at 10s stops waiting at 13s.
            var deadline = Time.realtimeSinceStartup + timeOut;
            while (!pingManager.Done && Time.realtimeSinceStartup < deadline)
                yield return null;

            var pings = new Dictionary<CloudRegionCode, int>();
            // Regions without a positive ping are left out. The callback gets null, not an empty
            // dictionary, when no region answered.
            foreach (var region in pinged.Where(region => region.Ping > 0))
                pings[region.Code] = region.Ping;

            onPinged?.Invoke(pings.Count > 0 ? pings : null);
        }
    }
}

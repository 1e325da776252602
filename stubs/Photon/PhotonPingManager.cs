// Stand-in for Photon PUN classic's PhotonPingManager (not the real library): each region answers with a fixed local latency a frame later.
using System.Collections;
using System.Collections.Generic;

public class PhotonPingManager
{
    private readonly List<Region> _pinged = new List<Region>();
    private int _pingsRunning;

    public bool Done
    {
        get { return _pingsRunning == 0; }
    }

    public Region BestRegion
    {
        get
        {
            Region best = null;
            foreach (var region in _pinged)
            {
                if (best == null || region.Ping < best.Ping)
                    best = region;
            }
            return best;
        }
    }

    /// <summary>
    /// PUN pings the region's server over the network; this only waits one frame and then sets the
    /// latency that StandInLatency returns.
    /// </summary>
    public IEnumerator PingSocket(Region region)
    {
        _pingsRunning++;
        yield return null;
        region.Ping = StandInLatency(region.Code);
        _pinged.Add(region);
        _pingsRunning--;
    }

    public static int StandInLatency(CloudRegionCode code)
    {
        switch (code)
        {
            case CloudRegionCode.eu: return 38;
            case CloudRegionCode.ru: return 52;
            case CloudRegionCode.rue: return 74;
            case CloudRegionCode.us: return 96;
            case CloudRegionCode.cae: return 104;
            case CloudRegionCode.usw: return 128;
            case CloudRegionCode.@in: return 136;
            case CloudRegionCode.jp: return 148;
            case CloudRegionCode.kr: return 156;
            case CloudRegionCode.asia: return 164;
            case CloudRegionCode.sa: return 182;
            case CloudRegionCode.au: return 214;
            default: return 0;
        }
    }
}

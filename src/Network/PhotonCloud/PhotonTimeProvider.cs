/*
 * Exposes Photon server time in seconds and the value at which that time wraps around.
 */
using Network.Interfaces;

namespace Network.PhotonCloud
{
    public class PhotonTimeProvider : INetworkTimeProvider
    {
        /// <summary>
        /// This is uint.MaxValue milliseconds in seconds: 4294967295 / 1000 = 4294967.295.
        /// </summary>
        private const double ServerTimeWrapAround = uint.MaxValue / 1000d;

        public double NetworkTimeToWrapAround
        {
            get { return ServerTimeWrapAround; }
        }

        public double NetworkTime
        {
            get { return PhotonNetwork.time; }
        }

        public void Dispose()
        {
        }
    }
}

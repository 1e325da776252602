/*
 * Measures FPS and ping between StartPerfomanceCounting and StopPerfomanceCounting. Each
 * CustomUpdate call counts as one frame, and once at least a second has built up, the sample's FPS
 * and one ping reading go into running sums, a minimum FPS and a maximum ping. The getters turn
 * these into results and return 0 when no sample exists.
 */
using GameCore.Game.Common.BattlePerfomace.Interfaces;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.BattlePerfomace.Controllers
{
    public class BattlePerfomanceController : IBattlePerfomanceController
    {
        private const float SampleInterval = 1f;

        private readonly INetworkPingProvider<CloudRegionCode> _pingProvider;

        private bool _isCounting;
        private float _sampleTime;
        private int _sampleFrames;
        private int _samplesCount;
        private long _fpsSum;
        private long _pingSum;
        private int _minFps;
        private int _maxPing;

        public BattlePerfomanceController(INetworkPingProvider<CloudRegionCode> pingProvider)
        {
            _pingProvider = pingProvider;
        }

        public void StartPerfomanceCounting()
        {
            _isCounting = true;
            _sampleTime = 0f;
            _sampleFrames = 0;
            _samplesCount = 0;
            _fpsSum = 0;
            _pingSum = 0;
            // Starts at int.MaxValue so the first sample always becomes the minimum; GetMinFps
            // hides that value until a sample exists.
            _minFps = int.MaxValue;
            _maxPing = 0;
        }

        public void StopPerfomanceCounting()
        {
            _isCounting = false;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (!_isCounting)
                return;

            _sampleTime += deltaTime;
            _sampleFrames++;

            if (_sampleTime < SampleInterval)
                return;

            // Example: 58 frames over 1.02s gives 56.86, which rounds to 57.
            var fps = Mathf.RoundToInt(_sampleFrames / _sampleTime);
            var ping = _pingProvider.GetPing();

            _samplesCount++;
            _fpsSum += fps;
            _pingSum += ping;
            _minFps = Mathf.Min(_minFps, fps);
            _maxPing = Mathf.Max(_maxPing, ping);

            // Time beyond the interval is dropped rather than carried into the next sample, and an
            // unfinished sample at stop is never counted.
            _sampleTime = 0f;
            _sampleFrames = 0;
        }

        public int GetAverageFps()
        {
            // Integer division truncates: samples of 60, 58 and 55 sum to 173 and give 57.
            return _samplesCount > 0 ? (int)(_fpsSum / _samplesCount) : 0;
        }

        public int GetMinFps()
        {
            return _samplesCount > 0 ? _minFps : 0;
        }

        public int GetAveragePing()
        {
            return _samplesCount > 0 ? (int)(_pingSum / _samplesCount) : 0;
        }

        public int GetMaxPing()
        {
            return _maxPing;
        }
    }
}

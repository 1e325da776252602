using System;

namespace Network.Interfaces {
    // Наблюдатель обрывов соединения 
    public interface INetworkDiconnectObserver : IDisposable {
        // Задает порог пинга, при превыщении которого сработает колбек на дисконнект
        void SetMaxPingForDisconnect(int maxPing, float timeOut = 3f);

        //задает таймаут, при превыщении которого сработает колбек на дисконнект, при выходе приложения на бэкграунд
        void SetDisconnectBackgroundTimeout(float timeout);
        /// <summary>
        /// Turns the ping-threshold disconnect check set by SetMaxPingForDisconnect on or off; the
        /// background timeout is set separately.
        /// </summary>
        void SetDisconnectByPingEnable(bool enable);

        // устанавливает колбек, которые сработает при дисконнекте
        void SetDisconnectCallback(Action onDisconnect);
    }
}

/*
 * Disposable analytics wrapper that logs a message on its own or with a string-keyed parameter
 * dictionary, and also listens for application pause.
 */
using System.Collections.Generic;
using Engine.Extensions.Unity.Interfaces;

namespace PluginWrappers.Analytics.Interface {
    public interface IAnalytics : IApplicationPauseListener, System.IDisposable {
        void Initialize();
        void Log(string message);
        void Log(string message, Dictionary<string, object> parameters);
    }
}

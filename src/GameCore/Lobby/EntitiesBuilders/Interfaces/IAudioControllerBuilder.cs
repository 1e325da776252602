/*
 * Disposable builder contract with a single Build call for the audio controller.
 */
using System;

namespace GameCore.Lobby.EntitiesBuilders.Interfaces
{
    public interface IAudioControllerBuilder :
        IDisposable
    {
        void Build();
    }
}

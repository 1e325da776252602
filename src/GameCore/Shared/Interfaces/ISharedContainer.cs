/*
 * Disposable holder of a Zenject DiContainer, with an Inject step that receives a container.
 */
using System;
using Zenject;

namespace GameCore.Shared.Interfaces
{
    public interface ISharedContainer : IDisposable
    {
        DiContainer Container { get; }

        void Inject(DiContainer kernel);
    }
}

/*
 * Declares camera settings that need an Initialize call and are disposable.
 */
using System;

namespace GameCore.Common.CameraSettings.Interfaces
{
    public interface ICameraSettings : IDisposable
    {
        void Initialize();
    }
}

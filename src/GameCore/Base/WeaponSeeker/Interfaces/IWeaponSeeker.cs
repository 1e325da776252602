/*
 * Declares a disposable seeker that must be initialized. It exposes the weapon object it currently
 * holds and raises an event with a bool when the weapon under the cursor changes.
 */
using System;
using Engine.LBV.Interfaces;
using GameCore.Base.WeaponSeeker.Enums;
using UnityEngine;

namespace GameCore.Base.WeaponSeeker.Interfaces
{
    public interface IWeaponSeeker : ILogic<EWeaponSeekerLogicUnit>, IDisposable
    {
        event Action<bool> OnChangeWeaponUnderCursor;

        GameObject CurrentWeaponObject { get; }

        void Initialize();
    }
}

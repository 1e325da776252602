/*
 * Disposable contract bound to a local character by Initialize; it reports two integer danger
 * values, internal and public.
 */
using GameCore.Game.Common.Characters.Interfaces;
using System;

namespace GameCore.Game.DangerCalculator.Interfaces
{
    public interface IDangerCalculator : IDisposable
    {
        void Initialize(ICharacter localPlayer);
        int GetInternalDanger();
        int GetPublicDanger();
    }
}

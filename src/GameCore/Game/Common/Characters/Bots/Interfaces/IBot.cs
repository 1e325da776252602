/*
 * Declares a bot as a disposable character with a position, a controllers container and an AI
 * model. SetIsLocal sets its local flag and OnChangeLocal reports changes. Build takes the
 * character storage and returns a bot, and OnBuilded reports the build.
 */
using System;
using General.Interfaces;
using GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using GameCore.Game.Common.Characters.Containers.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;

namespace GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBot : ICharacter, IHavePosition, IDisposable
    {
        IBotControllersContainer ControllersContainer { get; }
        IBotAiModel AiModel { get; }

        void SetIsLocal(bool isLocal);
        IBot Build(ICharactersStorage charactersStorage);

        event Action OnBuilded;
        event Action<bool> OnChangeLocal;
    }
}

/*
 * Declares the dialogues window, which is driven through the dialogue logic units. SetDialog gives
 * it the data to show, and a callback passed to SubscribeWindowResult receives its results. It
 * must be disposed.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Base.Dialogues.Datas;
using GameCore.Base.Dialogues.Enums;
using System;

namespace GameCore.Base.Dialogues.Interfaces
{
    public interface IDialoguesController : ILogic<EDialoguesLogicUnit>, IWindow, IDisposable
    {
        void SetDialog(DialogueData dialogueData);
        void SubscribeWindowResult(Action<EDialoguesWindowsResult> onWindowResult);
    }
}

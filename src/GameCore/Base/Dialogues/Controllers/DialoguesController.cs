/*
 * Drives a dialogue window through a binder. SetDialog loads a dialogue graph and shows its start
 * replica, and clicks on choices either advance to another replica or report a close result. Close
 * hides the view and raises the OnClose event. Show and SetDialog need BinderInitialize first, and
 * SetReplica needs dialogue data set.
 */
using System;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Base.Dialogues.Datas;
using GameCore.Base.Dialogues.Enums;
using GameCore.Base.Dialogues.Interfaces;
using UnityEngine.EventSystems;

namespace GameCore.Base.Dialogues.Controllers
{
    public class DialoguesController : IDialoguesController
    {
        #region Events

        public event Action OnClose;

        #endregion


        #region Fields

        private DialogueData _dialogueData;
        private ReplicaData _currentReplica;
        /// <summary>
        /// Single result callback. A later SubscribeWindowResult call replaces it.
        /// </summary>
        private Action<EDialoguesWindowsResult> _onWindowResult;
        private IBinder<EDialoguesLogicUnit> _binder;

        #endregion


        #region Methods

        #region ILogic

        public void BinderInitialize(IBinder<EDialoguesLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EDialoguesLogicUnit.OnChoiceClick, OnChoiceClick);
        }

        #endregion

        /// <summary>
        /// Clears the view before showing it, so text from the previous dialogue is not visible.
        /// </summary>
        public void Show()
        {
            _binder.InvokeEvent(EDialoguesLogicUnit.Clear, null);
            _binder.InvokeEvent(EDialoguesLogicUnit.Show, null);
        }

        /// <summary>
        /// A Quit choice does not call this. It only reports OnClose through the window result, and
        /// the subscriber decides whether to close.
        /// </summary>
        public void Close()
        {
            _currentReplica = null;

            _binder.InvokeEvent(EDialoguesLogicUnit.Hide, null);
            OnClose?.Invoke();
        }

        /// <summary>
        /// Start is an index into Replicas. The data must already be initialized so replica text
        /// and choices resolve.
        /// </summary>
        public void SetDialog(DialogueData dialogueData)
        {
            _dialogueData = dialogueData;

            SetReplica(_dialogueData.Start);
        }

        public void SubscribeWindowResult(Action<EDialoguesWindowsResult> onWindowResult)
        {
            _onWindowResult = onWindowResult;
        }

        /// <summary>
        /// For Next, Args is a replica index. For example, Args 3 shows Replicas[3]. Quit reports
        /// OnClose, and any other action type throws ArgumentException.
        /// </summary>
        private void OnChoiceClick(object someObject)
        {
            ChoiceData choiceData = someObject as ChoiceData;

            switch (choiceData.ActionType)
            {
                case EDialogActionType.Next:
                    SetReplica(choiceData.Args);
                    break;
                case EDialogActionType.Quit:
                    _onWindowResult?.Invoke(EDialoguesWindowsResult.OnClose);
                    break;
                default:
                    throw new ArgumentException("Unknow action type in dialog: " + choiceData.ActionType);
            }
        }

        /// <summary>
        /// An index outside Replicas throws from the array access before the view is touched.
        /// </summary>
        private void SetReplica(int replicaId)
        {
            _currentReplica = _dialogueData.Replicas[replicaId];

            _binder.InvokeEvent(EDialoguesLogicUnit.Clear, null);
            _binder.InvokeEvent(EDialoguesLogicUnit.SetReplica, _currentReplica);
        }

        /// <summary>
        /// Clears only the OnClose subscribers. The binder and the result callback are kept.
        /// </summary>
        public void Dispose()
        {
            OnClose = null;
        }

        #endregion
    }
}

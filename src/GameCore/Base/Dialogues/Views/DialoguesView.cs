/*
 * Shows dialogue replicas in a fading window. A binder routes Show, Hide, Clear and SetReplica
 * commands into this view, and choice clicks go back out through the same binder. The text of each
 * replica is typed out one character at a time by a coroutine, and the choice buttons are filled
 * only after the full text is shown. Each command that starts or clears the coroutine first stops
 * the one already running. The fader is created in Start and advanced in Update.
 */
using System;
using System.Collections;
using Engine.LBV.Interfaces;
using GameCore.Base.Dialogues.Datas;
using GameCore.Base.Dialogues.Enums;
using Unity.Components;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Base.Dialogues.Views
{
    public class DialoguesView : MonoBehaviour, IView<EDialoguesLogicUnit>
    {
        /// <summary>
        /// Delay between typed characters, also passed to each choice view; at 0.02 s a
        /// 50-character replica takes about one second to type.
        /// </summary>
        private const float DeltaTime = 0.02f;
        private const float TimeFadeSecond = 1f;

    #pragma warning disable 0649
        [SerializeField] private Text _textTitle;
        [SerializeField] private GameObject _dialoguesWindows;
        [SerializeField] private CanvasGroup _canvasGroup;
        /// <summary>
        /// Fixed pool of choice buttons: a replica with fewer choices hides the spare views, and
        /// choices past the pool length get no view.
        /// </summary>
        [SerializeField] private DialoguesChoiceView[] choicesView;
    #pragma warning restore 0649

        private Coroutine _coroutine;
        private CanvasGroupFader _canvasGroupFader;
        private IBinder<EDialoguesLogicUnit> _binder;

        public void BinderInitialize(IBinder<EDialoguesLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EDialoguesLogicUnit.Show, Show);
            _binder.AddListenerObject(EDialoguesLogicUnit.Hide, Hide);
            _binder.AddListenerObject(EDialoguesLogicUnit.Clear, Clear);
            _binder.AddListenerObject(EDialoguesLogicUnit.SetReplica, SetReplica);
        }

        private void Start()
        {
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);

            foreach (var choiceView in choicesView)
            {
                choiceView.OnClick += OnChoiceClick;
            }
        }

        private void Update()
        {
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        private void Show(object someObject)
        {
            _canvasGroupFader.Show(TimeFadeSecond);
        }

        private void Hide(object someObject)
        {
            _canvasGroupFader.Hide();
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
            }
        }

        private void Clear(object someObject)
        {
            _dialoguesWindows.SetActive(false);

            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
            }

            // Nulling the handle lets a later Hide or SetReplica skip stopping a coroutine that
            // has already been stopped.
            _coroutine = null;

            foreach (var choiceView in choicesView)
            {
                choiceView.Clear();
            }
        }

        private void SetReplica(object someObject)
        {
            ReplicaData replicaData = someObject as ReplicaData;

            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
            }

            _dialoguesWindows.SetActive(true);
            _coroutine = StartCoroutine(SetChoiceAnswer(replicaData.Text, DeltaTime, () =>
            {
                // Runs once typing ends; view i is active only when the replica has at least i+1
                // choices, and its start delay grows by 0.5 s per index, so the third choice waits
                // 1 s.
                for (int i = 0; i < choicesView.Length; i++)
                {
                    bool isActive = i < replicaData.ChoicesId.Length;
                    choicesView[i].SetActive(isActive);

                    if (isActive)
                    {
                        choicesView[i].SetChoiceAnswer(replicaData.GetChoice(i), DeltaTime, i * 0.5f);
                    }
                }
            }));
        }

        /// <summary>
        /// For "Hi!" this shows "H", then "Hi", each held for deltaTime, then the full string; text
        /// of length 0 or 1 is set at once and the callback runs with no wait.
        /// </summary>
        private IEnumerator SetChoiceAnswer(string text, float deltaTime, Action onComplited)
        {
            int stringIndex = 1;
            WaitForSeconds oneSymbolDelay = new WaitForSeconds(deltaTime);

            while (stringIndex < text.Length)
            {
                _textTitle.text = text.Substring(0, stringIndex++);
                yield return oneSymbolDelay;
            }

            _textTitle.text = text;
            onComplited?.Invoke();
        }

        private void OnChoiceClick(ChoiceData choiceData)
        {
            _binder.InvokeEvent(EDialoguesLogicUnit.OnChoiceClick, choiceData);
        }

        public void OnDestroy()
        {
            foreach (var choiceView in choicesView)
            {
                choiceView.OnClick -= OnChoiceClick;
            }

            _binder?.Dispose();
        }
    }
}

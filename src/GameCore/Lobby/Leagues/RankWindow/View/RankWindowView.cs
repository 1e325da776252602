/*
 * Unity view for the rank window that answers binder events from the controller by updating texts,
 * toggling buttons and fading the canvas in or out. BinderInitialize registers its event handlers
 * and forwards each button click back through the binder as a press event with no payload.
 * Handlers receive an untyped object and cast it to the type the controller sends, so a mismatched
 * payload throws at the cast. Awake builds the canvas fader that Show, Hide and Update use, and
 * OnDestroy disposes the shared binder.
 */
using System.Linq;
using Engine.LBV.Interfaces;
using GameCore.Lobby.Leagues.LeagueDataProvider.Data;
using GameCore.Lobby.Leagues.LeagueDataProvider.Enums;
using GameCore.Lobby.Leagues.RankWindow.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.Leagues.RankWindow.View
{
    public class RankWindowView : MonoBehaviour, IView<ERankWindowLogicUnit>
    {
        /// <summary>
        /// A league whose HighValue reaches this threshold is shown as open-ended, as "5000+"
        /// rather than a range.
        /// </summary>
        private const int MaxValueToReplaceSymbol = 9999;

        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Button _openButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _rewardButton;
        [SerializeField] private Text _dangerValueText;
        [SerializeField] private RankWindowElement[] _leagueElements;

        [SerializeField] private Button _addDangerButton;
        [SerializeField] private Button _removeDangerButton;
        /// <summary>
        /// Container for the internal danger readout, shown or hidden together with the debug add
        /// and remove buttons.
        /// </summary>
        [SerializeField] private GameObject _internalDangerObject;
        [SerializeField] private Text _internalDangerValueText;

        private Unity.Components.CanvasGroupFader _canvasGroupFader;

        private IBinder<ERankWindowLogicUnit> _binder;

        public void BinderInitialize(IBinder<ERankWindowLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ERankWindowLogicUnit.InitializeView, InitializeView);
            _binder.AddListenerObject(ERankWindowLogicUnit.Show, Show);
            _binder.AddListenerObject(ERankWindowLogicUnit.Hide, Hide);
            _binder.AddListenerObject(ERankWindowLogicUnit.SetDangerText, SetDangerText);
            _binder.AddListenerObject(ERankWindowLogicUnit.SetRewardButtonState, SetRewardButtonState);
            _binder.AddListenerObject(ERankWindowLogicUnit.SetCurrentLeagueElement, SetCurrentLeagueElement);
            _binder.AddListenerObject(ERankWindowLogicUnit.SetInternalDangerVisible, SetInternalDangerVisible);
            _binder.AddListenerObject(ERankWindowLogicUnit.SetInternalDangerText, SetInternalDangerText);

            _openButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ERankWindowLogicUnit.OpenButtonPress);
            });
            _closeButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ERankWindowLogicUnit.CloseButtonPress);
            });
            _rewardButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ERankWindowLogicUnit.RewardButtonPress);
            });
            _addDangerButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ERankWindowLogicUnit.AddDangerButtonPress);
            });
            _removeDangerButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ERankWindowLogicUnit.RemoveDangerButtonPress);
            });
        }

        private void Awake()
        {
            _canvasGroupFader = new Unity.Components.CanvasGroupFader(_canvasGroup);
        }

        /// <summary>
        /// Every configured element must have matching data, otherwise this throws; data for
        /// leagues without an element is ignored. The enumerable is searched once per element.
        /// </summary>
        private void InitializeView(object someObject)
        {
            var leaguesData = (System.Collections.Generic.IEnumerable<LeagueData>)someObject;

            foreach (var element in _leagueElements)
            {
                var leagueData = leaguesData.FirstOrDefault(d => d.LeagueType == element.LeagueType);
                if (leagueData == null)
                {
                    throw new System.Exception("Error. No such data in leaguesData");
                }

                SetElementData(element, leagueData);
            }
        }

        private void SetInternalDangerVisible(object someObject)
        {
            var state = (bool)someObject;

            _addDangerButton.gameObject.SetActive(state);
            _removeDangerButton.gameObject.SetActive(state);
            _internalDangerObject.SetActive(state);
        }

        /// <summary>
        /// Example: LowValue 1000 and HighValue 1999 give "1000-1999", while LowValue 5000 with
        /// HighValue 9999 gives "5000+".
        /// </summary>
        private void SetElementData(RankWindowElement element, LeagueData data)
        {
            if (data.HighValue >= MaxValueToReplaceSymbol)
            {
                element.ValuesText.text = string.Format("{0}+", data.LowValue);
            }
            else
            {
                element.ValuesText.text = string.Format("{0}-{1}", data.LowValue, data.HighValue);
            }
        }

        /// <summary>
        /// The reward button is hidden outright, not made non-interactable, when no reward is
        /// pending.
        /// </summary>
        private void SetRewardButtonState(object someObject)
        {
            var state = (bool)someObject;

            _rewardButton.gameObject.SetActive(state);
        }

        private void SetDangerText(object someObject)
        {
            _dangerValueText.text = (string)someObject;
        }

        private void SetInternalDangerText(object someObject)
        {
            _internalDangerValueText.text = (string)someObject;
        }

        /// <summary>
        /// The current league is outlined and clickable, leagues above it stay clickable without
        /// the outline, and leagues below it are disabled. Ordering uses the enum's underlying
        /// values.
        /// </summary>
        private void SetCurrentLeagueElement(object someObject)
        {
            var data = (ELeagueType)someObject;

            foreach (var element in _leagueElements)
            {
                if (element.LeagueType == data)
                {
                    element.SetSelectedState(true);
                    element.SetInteractableState(true);
                }
                else if (element.LeagueType > data)
                {
                    element.SetSelectedState(false);
                    element.SetInteractableState(true);
                }
                else
                {
                    element.SetSelectedState(false);
                    element.SetInteractableState(false);
                }
            }
        }

        private void Show(object someObject)
        {
            _canvasGroupFader.Show();
        }

        private void Hide(object someObject)
        {
            _canvasGroupFader.Hide();
        }

        /// <summary>
        /// Drives the fader each frame with the elapsed frame time.
        /// </summary>
        private void Update()
        {
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        /// <summary>
        /// Disposes the binder shared with the controller; the null-conditional call covers a view
        /// destroyed before BinderInitialize ran.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}

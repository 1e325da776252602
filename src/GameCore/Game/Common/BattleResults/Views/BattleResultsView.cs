/*
 * Fills the battle results table from binder events. Show takes a BattleResultsData payload. The
 * text setters cast their payload to string, and the state setters cast theirs to bool, so a
 * payload of another type throws. The four buttons only forward presses back through the binder
 * with a null payload and do no work themselves.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.BattleResults.Data;
using GameCore.Game.Common.BattleResults.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Common.BattleResults.Views
{
    public class BattleResultsView : MonoBehaviour, IView<EBattleResultsLogicUnit>
    {
        [SerializeField] Text _dangerRewardText = null;
        [SerializeField] Text _headerText = null;
        [SerializeField] Text _killsText = null;
        [SerializeField] Text _rankText = null;
        [SerializeField] Text _rewardText = null;
        [SerializeField] Text _rewardWithBonusText = null;
        [SerializeField] Text _totalDangerText = null;

        [SerializeField] Image _backgroundImage = null;

        [SerializeField] Camera _resultBattleCamera = null;

        [SerializeField] Button _closeButton = null;
        [SerializeField] Button _okButton = null;
        [SerializeField] Button _rewardButton = null;
        [SerializeField] Button _takeRewardButton = null;

        [SerializeField] GameObject _battleResultsTable = null;
        [SerializeField] GameObject _currentDanger = null;
        [SerializeField] GameObject _totalDanger = null;
        [SerializeField] GameObject _rewardWindow = null;

        /// <summary>
        /// Win or loss colour pairs. Show picks one pair for text and one for backgrounds from
        /// IsWinned.
        /// </summary>
        [SerializeField] Color _colorTextWinned = default;
        [SerializeField] Color _colorTextLosses = default;
        [SerializeField] Color _colorBackWinned = default;
        [SerializeField] Color _colorBackLosses = default;

        private IBinder<EBattleResultsLogicUnit> _binder = null;

        /// <summary>
        /// Every listener and button hook is added once here, so calling this again would register
        /// them twice.
        /// </summary>
        public void BinderInitialize(IBinder<EBattleResultsLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EBattleResultsLogicUnit.Show, Show);
            _binder.AddListenerObject(EBattleResultsLogicUnit.Hide, Hide);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetKillsText, SetKillsText);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetRewardText, SetRewardText);
            _binder.AddListenerObject(EBattleResultsLogicUnit.OpenRewardWindow, OpenRewardWindow);
            _binder.AddListenerObject(EBattleResultsLogicUnit.CloseRewardWindow, CloseRewardWindow);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetDangerSectionState, SetDangerSectionState);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetDangerRewardText, SetDangerRewardText);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetTotalDangerText, SetTotalDangerText);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetRewardButtonState, SetRewardButtonState);

            _okButton.onClick.AddListener(() => { _binder.InvokeEvent(EBattleResultsLogicUnit.OkButtonPress, null); });
            _rewardButton.onClick.AddListener(() => { _binder.InvokeEvent(EBattleResultsLogicUnit.RewardButtonPress, null); });
            _takeRewardButton.onClick.AddListener(() => { _binder.InvokeEvent(EBattleResultsLogicUnit.TakeDoubleRewardButtonPress, null); });
            _closeButton.onClick.AddListener(() => { _binder.InvokeEvent(EBattleResultsLogicUnit.CloseButtonPress, null); });
        }

        private void SetDangerRewardText(object someObject)
        {
            _dangerRewardText.text = (string)someObject;
        }

        private void SetTotalDangerText(object someObject)
        {
            _totalDangerText.text = (string)someObject;
        }

        /// <summary>
        /// Only the rank and header texts and the colours come from the data. Kills, reward and
        /// danger texts arrive through their own events.
        /// </summary>
        private void Show(object someObject)
        {
            BattleResultsData data = someObject as BattleResultsData;

            _battleResultsTable.SetActive(true);

            _rankText.text = data.TopRankString;
            _headerText.text = data.ResultMessage;

            Color textColor = data.IsWinned ? _colorTextWinned : _colorTextLosses;

            _headerText.color = textColor;
            _rankText.color = textColor;

            // The camera background and the background image get the same colour, so both change
            // together on a win or a loss.
            Color backColor = data.IsWinned ? _colorBackWinned : _colorBackLosses;

            _resultBattleCamera.backgroundColor = backColor;
            _backgroundImage.color = backColor;
        }

        private void Hide(object someObject)
        {
            _battleResultsTable.SetActive(false);
        }

        private void SetKillsText(object someObject)
        {
            _killsText.text = (string)someObject;
        }

        private void SetRewardText(object someObject)
        {
            _rewardText.text = (string)someObject;
        }

        /// <summary>
        /// True shows the reward button and false hides it.
        /// </summary>
        private void SetRewardButtonState(object someObject)
        {
            _rewardButton.gameObject.SetActive((bool)someObject);
        }

        /// <summary>
        /// The text is set before the window becomes visible, so the window never shows stale text.
        /// </summary>
        private void OpenRewardWindow(object someObject)
        {
            _rewardWithBonusText.text = (string)someObject;
            _rewardWindow.SetActive(true);
        }

        private void CloseRewardWindow(object someObject)
        {
            _rewardWindow.SetActive(false);
        }

        /// <summary>
        /// A single flag shows or hides both the current and the total danger sections together.
        /// </summary>
        private void SetDangerSectionState(object someObject)
        {
            bool state = (bool) someObject;

            _currentDanger.SetActive(state);
            _totalDanger.SetActive(state);
        }

        /// <summary>
        /// Disposes the binder when the view is destroyed. The null check covers a view destroyed
        /// before BinderInitialize ran.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}

/*
 * One pooled daily task row, driven entirely by DailyTasksWindowController through these setters.
 * The lock state swaps the content for a countdown. SetInfo and SetReward fill the task text,
 * progress bar and reward. The shared action button acts as skip or take, depending on which
 * setter ran last.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace General.DailyTasks.Lobby.Views
{
    public class DailyTaskView : MonoBehaviour
    {
        [Header("Areas")]
        [SerializeField]
        private GameObject _iconArea;
        [SerializeField]
        private GameObject _lockArea;
        [SerializeField]
        private GameObject _contentArea;
        [SerializeField]
        private Text _lockTimerText;
        [Header("Info")]
        [SerializeField]
        private Text _captionText;
        [SerializeField]
        private Text _progressText;
        [SerializeField]
        private Image _progressFill;
        [Header("Reward")]
        [SerializeField]
        private Image _rewardImage;
        [SerializeField]
        private Text _rewardValue;
        [Header("Action area")]
        [SerializeField]
        private Text _skipTimer;
        [SerializeField]
        private Text _actionButtonText;
        [SerializeField]
        private Button _actionButton;

        public void SetActionCallback(Action callback)
        {
            // Clearing first makes each re-render replace the button's handler instead of stacking
            // a new one, because the controller rebinds the same row every time it re-renders it.
            _actionButton.onClick.RemoveAllListeners();
            _actionButton.onClick.AddListener(callback.Invoke);
        }

        /// <summary>
        /// true hides the icon and content and shows the lock area; false does the reverse.
        /// </summary>
        public void SetLockState(bool state)
        {
            _iconArea.SetActive(!state);
            _contentArea.SetActive(!state);
            _lockArea.SetActive(state);
        }

        public void SetLockInfo(string timerText)
        {
            _lockTimerText.text = timerText;
        }

        public void SetInfo(string caption, string progressText, float progressValue)
        {
            _captionText.text = caption;
            _progressText.text = progressText;
            // fillAmount expects a value from 0 to 1, which is what the controller's progress
            // fraction provides.
            _progressFill.fillAmount = progressValue;
        }

        public void SetReward(Sprite icon, int value)
        {
            _rewardImage.sprite = icon;
            // The format has no 0 placeholder, so a reward of 0 shows no digits.
            _rewardValue.text = value.ToString("## ###");
        }

        /// <summary>
        /// An empty timer text hides the timer object; skipButtonInteractable is false while a skip
        /// countdown runs.
        /// </summary>
        public void SetSkipInfo(string timerText, string buttonText, bool skipButtonInteractable)
        {
            SetTextTimer(timerText);

            _actionButtonText.text = buttonText;
            _actionButton.interactable = skipButtonInteractable;
        }

        public void SetTakeRewarInfo(string buttonText)
        {
            SetTextTimer(string.Empty);

            _actionButtonText.text = buttonText;
            // The take button is always clickable and shows no timer.
            _actionButton.interactable = true;
        }

        private void SetTextTimer(string timerText)
        {
            _skipTimer.gameObject.SetActive(!string.IsNullOrEmpty(timerText));
            _skipTimer.text = timerText;
        }
    }
}

/*
 * One selectable entry in the view-filter list. It stores its index and name key, shows a sprite
 * and a label, and reports clicks by passing its Index to a callback set with SetOnButtonClick.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace General.SettingsWindow.Views
{
    public class ViewFilterElementView : MonoBehaviour
    {
        [SerializeField] private Image _borderImage;
        [SerializeField] private Image _image;
        [SerializeField] private Text _name;
        [SerializeField] private Button _button;

        private Action<int> _onButtonClick;

        public int Index { get; private set; }
        public string NameKey { get; private set; }

        public void Initialize(int index, string nameKey, Sprite sprite)
        {
            Index = index;
            NameKey = nameKey;

            _image.sprite = sprite;

            // The listener reads _onButtonClick at click time, so the callback can be set before
            // or after Initialize. Each Initialize call adds another listener.
            _button.onClick.AddListener(() =>
            {
                _onButtonClick?.Invoke(Index);
            });
        }

        public void SetSelectedState(bool state)
        {
            // When selected, the button is disabled and the border is white; when unselected, it
            // is clickable with a grey border.
            _button.interactable = !state;
            _borderImage.color = state ? Color.white : Color.grey;
        }

        public void SetOnButtonClick(Action<int> onButtonClick)
        {
            _onButtonClick = onButtonClick;
        }

        public void SetName(string text)
        {
            _name.text = text;
        }
    }
}

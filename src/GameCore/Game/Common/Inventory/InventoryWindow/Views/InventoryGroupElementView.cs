/*
 * Represents one inventory slot. It switches between an item look (icon, name and count) and an
 * empty placeholder image. It keeps the IsEmpty flag that the group views check before starting a
 * drag, and it exposes its RectTransform for pointer hit tests.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Common.Inventory.InventoryWindow.Views
{
    public class InventoryGroupElementView : MonoBehaviour
    {
        public bool IsEmpty { get; private set; }

        [SerializeField] private Image _itemImage;
        [SerializeField] private Image _emptyImage;
        [SerializeField] private Text _nameText;
        [SerializeField] private Text _countText;
        [SerializeField] private RectTransform _rectTransform;

        /// <summary>
        /// Empty hides icon, name and count and shows the placeholder; not empty does the reverse.
        /// Calling it with false therefore shows the name and count again even if
        /// SetNameTextVisible or SetCountTextVisible hid them earlier.
        /// </summary>
        public void SetEmptyState(bool state)
        {
            IsEmpty = state;

            _itemImage?.gameObject.SetActive(!state);
            _emptyImage?.gameObject.SetActive(state);
            
            _nameText?.gameObject.SetActive(!state);
            _countText?.gameObject.SetActive(!state);
        }

        public void SetItemSprite(Sprite sprite)
        {
            if (_itemImage != null)
            {
                _itemImage.sprite = sprite;
            }
        }
        
        /// <summary>
        /// Internal, unlike the other setters; the weapon group view calls it to show weapon names.
        /// </summary>
        internal void SetNameText(string text)
        {
            if (_nameText != null)
            {
                _nameText.text = text;
            }
        }

        public void SetCountText(string text)
        {
            if (_countText != null)
            {
                _countText.text = text;
            }
        }

        public void SetCountTextVisible(bool state)
        {
            _countText?.gameObject.SetActive(state);
        }

        public void SetNameTextVisible(bool state)
        {
            _nameText?.gameObject.SetActive(state);
        }

        /// <summary>
        /// The group views convert this rectangle to screen coordinates and test the pointer
        /// position against it, both to start drags and to find drop targets.
        /// </summary>
        public RectTransform GetRectTransform()
        {
            return _rectTransform;
        }

        public Image GetImage()
        {
            return _itemImage;
        }
    }
}

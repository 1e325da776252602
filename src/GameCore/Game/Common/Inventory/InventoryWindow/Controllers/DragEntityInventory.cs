/*
 * Handles the visual side of dragging one inventory element. Initialize lifts the element's image
 * onto its canvas root, tints it translucent and hides its texts; OnDrag makes the image follow
 * the pointer; OnEndDrag restores position, parent and color and shows the texts again for a
 * non-empty element. InDrag makes a repeated OnEndDrag do nothing, while OnDrag needs Initialize
 * to have run first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameCore.Game.Common.Inventory.InventoryWindow.Views;

namespace GameCore.Game.Common.Inventory.InventoryWindow.Controllers
{
    public class DragEntityInventory
    {
        /// <summary>
        /// White at alpha 180 of 255, so the dragged image keeps its colors at about 70 percent
        /// opacity.
        /// </summary>
        private readonly Color32 _draggingImageColor;

        private Image _draggingImage;
        private Transform _initialParent;
        private Vector3? _initialPosition;
        private Color? _initialColor;

        public DragEntityInventory()
        {
            _draggingImageColor = new Color32(255, 255, 255, 180);
        }

        public bool InDrag { get; private set; }

        public InventoryGroupElementView CurrentElement { get; private set; }

        public void Initialize(InventoryGroupElementView element)
        {
            CurrentElement = element;

            _draggingImage = CurrentElement.GetImage();

            _initialPosition = _draggingImage.transform.position;
            _initialParent = _draggingImage.transform.parent;
            _initialColor = _draggingImage.color;

            // Re-parenting to the canvas lets the image move freely outside its slot while
            // dragged.
            _draggingImage.rectTransform.SetParent(_draggingImage.canvas.transform);
            _draggingImage.color = _draggingImageColor;

            CurrentElement.SetCountTextVisible(false);
            CurrentElement.SetNameTextVisible(false);

            InDrag = true;
        }

        public void OnDrag(PointerEventData eventData)
        {
            _draggingImage.gameObject.transform.position = eventData.position;
        }

        public void OnEndDrag()
        {
            if (!InDrag)
                return;

            _draggingImage.transform.position = _initialPosition.Value;
            _draggingImage.rectTransform.SetParent(_initialParent);
            _draggingImage.color = _initialColor.Value;

            // Clearing the saved values ties this instance to no element until the next
            // Initialize.
            _draggingImage = null;
            _initialParent = null;
            _initialPosition = null;
            _initialColor = null;

            // An element that became empty keeps its texts hidden.
            if(!CurrentElement.IsEmpty)
            {
                CurrentElement.SetCountTextVisible(true);
                CurrentElement.SetNameTextVisible(true);
            }

            InDrag = false;
        }
    }
}

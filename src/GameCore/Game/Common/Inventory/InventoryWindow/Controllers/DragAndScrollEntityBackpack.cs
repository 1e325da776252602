/*
 * Lets one backpack item either be dragged out or scroll its list, deciding from the gesture. A
 * mostly horizontal start on the item begins a drag that moves the item onto the canvas; anything
 * else scrolls the list's vertical scrollbar. While scrolling, CustomUpdate turns a slow hold of
 * 0.4 s over the item into a drag, and a short scroll ends in a free scroll that eases the bar
 * toward a target. OnEndDrag fires the throw callback when a drag ends over the throw-out area,
 * puts the item back and resets all gesture counters. CustomUpdate must be ticked every frame for
 * the timers and free scroll to run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Engine.Extensions.Unity.Interfaces;
using General.Enums;
using General.UiUtility;
using General.Interfaces;

namespace GameCore.Game.Common.Inventory.InventoryWindow.Controllers
{
    public class DragAndScrollEntityBackpack : IDragEntity, IBeginDragHandler, IDragHandler, IEndDragHandler, IUpdatable
    {
        /// <summary>
        /// Begin-drag gate in screen pixels: at least 1 sideways and at most 3 vertical reads as
        /// pulling the item out.
        /// </summary>
        private const float DragMinDeltaX = 1f;
        private const float DragMaxDeltaY = 3f;
        /// <summary>
        /// Seconds of hold after which CustomUpdate may switch a gesture into a drag.
        /// </summary>
        private const float DragTimerMaxValue = .4f;
        /// <summary>
        /// Scrollbar change per pixel of vertical movement, later divided by the item count.
        /// </summary>
        private const float ScrollingSensitivity = .01f;
        /// <summary>
        /// A scroll whose summed vertical movement exceeds this many pixels can no longer turn into
        /// a drag.
        /// </summary>
        private const float ScrollingDeltaValueToActivateDrag = 20f;

        /// <summary>
        /// Free scroll stops once one frame moves the bar by this much or less.
        /// </summary>
        private const float FreeScrollingDeltaToStop = .0005f;
        private const float FreeScrollingSpeed = 2f;
        /// <summary>
        /// Scales the averaged scroll delta into the free-scroll target offset.
        /// </summary>
        private const float FreeScrollingTargetCoefficient = .3f;
        /// <summary>
        /// Scrolls lasting this many seconds or less count as a flick and start free scrolling.
        /// </summary>
        private const float TimeToActivateFreeScroll = .2f;

        private readonly RectTransform _itemRectTransform;
        private readonly ScrollRect _groupScrollRect;
        private readonly Transform _canvasTransform;
        private readonly RectTransform _throwOutItemAreaRectTransform;
        private readonly IUiUtility _uiUtility;

        private System.Action _onItemThrown;
        /// <summary>
        /// Position, parent and sibling index are saved on drag start so OnEndDrag can return the
        /// item to its slot.
        /// </summary>
        private Vector3 _initialPosition;
        private Transform _initialParent;
        private int _initialSiblingIndex;

        /// <summary>
        /// Sum and count of vertical deltas in one scroll; the average sets the flick target and
        /// the sum gates the long-press drag.
        /// </summary>
        private float _deltaScrollSumValue;
        private float _deltaScrollValuesCount;

        private float _targetFreeScrollValue;

        private float _scrollTimer;
        private bool _isScrollTimerInitialized;

        private Vector2 _currentPointerPosition;

        private float _timerToActivateDrag;
        private bool _isTimerToActivateDragInitialized;
        private EDragEntityMoveState _currentMoveState;

        /// <summary>
        /// Divides scroll steps so a longer list moves the bar less per pixel; it must be set above
        /// zero before scrolling.
        /// </summary>
        private int _itemsCount;


        public DragAndScrollEntityBackpack(RectTransform itemRectTransform, ScrollRect groupScrollRect,
                                      Transform canvasTransform, RectTransform throwOutItemAreaRectTransform,
                                      IUiUtility uiUtility)
        {
            _itemRectTransform = itemRectTransform;
            _groupScrollRect = groupScrollRect;
            _canvasTransform = canvasTransform;
            _throwOutItemAreaRectTransform = throwOutItemAreaRectTransform;
            _uiUtility = uiUtility;

            // Starts idle with both timers stopped until the first gesture.
            _currentMoveState = EDragEntityMoveState.Stop;
            _isScrollTimerInitialized = false;
            _isTimerToActivateDragInitialized = false;
        }

        // #-----------------------------------------------
        // #Setters
        // #-----------------------------------------------
        public void SetMoveState(EDragEntityMoveState moveState)
        {
            _currentMoveState = moveState;
        }

        public void SetItemsCount(int count)
        {
            _itemsCount = count;
        }

        public void SetOnDraggingItemThrown(System.Action onItemThrown)
        {
            _onItemThrown = onItemThrown;
        }

        // #-----------------------------------------------
        // #Event System Handler implementations
        // #-----------------------------------------------
        public void OnBeginDrag(PointerEventData eventData)
        {
            bool hasCorrectDelta = Mathf.Abs(eventData.delta.x) >= DragMinDeltaX && Mathf.Abs(eventData.delta.y) <= DragMaxDeltaY;
            bool hasTouchOnItem = _uiUtility.GetScreenCoordinates(_itemRectTransform).Contains(eventData.position);

            // The state check keeps a second begin event from overwriting the saved slot while
            // already dragging.
            if(hasCorrectDelta && hasTouchOnItem && _currentMoveState != EDragEntityMoveState.Drag)
            {
                InitializeDragParameters();
                _currentMoveState = EDragEntityMoveState.Drag;
            }
            else
            {
                _currentMoveState = EDragEntityMoveState.Scroll;
                _isScrollTimerInitialized = true;
            }
            
            // The long-press timer runs for every gesture, whichever state was chosen.
            _isTimerToActivateDragInitialized = true;
        }

        public void OnDrag(PointerEventData eventData)
        {

            // Stored each move so CustomUpdate can test whether the pointer is still over the
            // item.
            _currentPointerPosition = eventData.position;
            if(_currentMoveState == EDragEntityMoveState.Drag)
            {
                _itemRectTransform.position = eventData.position;
            }
            else if(_currentMoveState == EDragEntityMoveState.Scroll)
            {
                _deltaScrollSumValue += eventData.delta.y;
                _deltaScrollValuesCount++;

                // Dragging up moves the bar down; e.g. delta 10 with 5 items changes it by -10 *
                // 0.01 / 5 = -0.02.
                _groupScrollRect.verticalScrollbar.value += -eventData.delta.y * ScrollingSensitivity / _itemsCount;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if(_currentMoveState == EDragEntityMoveState.Drag)
            {
                // Only the throw is signalled here; the item itself is always returned to its slot
                // below.
                if(_uiUtility.GetScreenCoordinates(_throwOutItemAreaRectTransform).Contains(eventData.position))
                {
                    _onItemThrown?.Invoke();
                }

                _itemRectTransform.position = _initialPosition;
                _itemRectTransform.SetParent(_initialParent);
                _itemRectTransform.SetSiblingIndex(_initialSiblingIndex);

                _currentMoveState = EDragEntityMoveState.Stop;
            }
            else if(_currentMoveState == EDragEntityMoveState.Scroll)
            {
                // Only short scrolls start free scrolling; a longer one leaves the state as it is.
                if(_scrollTimer <= TimeToActivateFreeScroll)
                {
                    _currentMoveState = EDragEntityMoveState.FreeScroll;

                    float averageScrollValue = _deltaScrollSumValue / _deltaScrollValuesCount;
                    // Example: average delta 5, 10 items and bar at 0.5 give 0.5 - 5 * 0.3 / 10 =
                    // 0.35, kept within 0 to 1.
                    _targetFreeScrollValue = Mathf.Clamp(_groupScrollRect.verticalScrollbar.value - averageScrollValue * FreeScrollingTargetCoefficient / _itemsCount, 0, 1);
                }
            }
            else
            {
                // Any other end of a gesture, including one during free scroll, returns to idle.
                _currentMoveState = EDragEntityMoveState.Stop;
            }

            // Cleared on every end so the next gesture starts from zero.
            _deltaScrollSumValue = 0;
            _deltaScrollValuesCount = 0;

            _scrollTimer = 0;
            _isScrollTimerInitialized = false;

            _isTimerToActivateDragInitialized = false;
            _timerToActivateDrag = 0;
        }

        private void InitializeDragParameters()
        {
            _initialPosition = _itemRectTransform.position;
            _initialParent = _itemRectTransform.parent;
            _initialSiblingIndex = _itemRectTransform.GetSiblingIndex();
            // Moving the item under the canvas root takes it out of the list while it follows the
            // pointer.
            _itemRectTransform.SetParent(_canvasTransform);
        }

        // #-----------------------------------------------
        // #IUpdatable implementation
        // #-----------------------------------------------
        public void CustomUpdate(float deltaTime)
        {
            if(_isScrollTimerInitialized)
            {
                // Measures the scroll's length for the flick test in OnEndDrag.
                _scrollTimer += deltaTime;
            }

            if(_isTimerToActivateDragInitialized)
            {
                _timerToActivateDrag += deltaTime;

                if(_timerToActivateDrag >= DragTimerMaxValue)
                {
                    // The timer fires once per gesture; it is stopped before deciding.
                    _isTimerToActivateDragInitialized = false;
                    _timerToActivateDrag = 0;

                    if(_currentMoveState == EDragEntityMoveState.Stop || _currentMoveState == EDragEntityMoveState.Scroll)
                    {
                        // Only a scroll that has stayed nearly still, within 20 pixels in total,
                        // may become a drag.
                        if(Mathf.Abs(_deltaScrollSumValue) <= ScrollingDeltaValueToActivateDrag)
                        {
                            if(_uiUtility.GetScreenCoordinates(_itemRectTransform).Contains(_currentPointerPosition))
                            {
                                InitializeDragParameters();
                                _currentMoveState = EDragEntityMoveState.Drag;
                            }
                        }
                    }
                }
            }

            if(_currentMoveState == EDragEntityMoveState.FreeScroll)
            {
                float prevScrollValue = _groupScrollRect.verticalScrollbar.value;
                // Eases toward the target; bar 0.5, target 0.35 and deltaTime 0.02 give 0.5 +
                // (0.35 - 0.5) * 0.04 = 0.494, so each frame covers a fraction of the remaining
                // gap.
                float scrollValue = Mathf.Lerp(_groupScrollRect.verticalScrollbar.value, _targetFreeScrollValue, deltaTime * FreeScrollingSpeed);
                _groupScrollRect.verticalScrollbar.value = scrollValue;

                // Ends free scroll when one frame's movement becomes tiny, which also happens at
                // once if the bar is already at the target.
                if(Mathf.Abs(prevScrollValue - scrollValue) <= FreeScrollingDeltaToStop && _currentMoveState == EDragEntityMoveState.FreeScroll)
                {
                    _currentMoveState = EDragEntityMoveState.Stop;
                }
            }
        }
    }
}

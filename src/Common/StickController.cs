/*
 * A floating on-screen joystick that writes the "Horizontal" and "Vertical" virtual axes of
 * CrossPlatformInputManager, registering them in OnEnable and zeroing and unregistering them in
 * OnDisable. A pointer press moves the whole stick to the touch point. Dragging moves the knob up
 * to MovementRange units from that point and turns its offset into axis values between -1 and 1.
 * Releasing zeroes both axes, restores the anchored positions captured on first enable and dims
 * the graphics. Independently, Update polls raw touches inside this element's rect, skipping
 * interactable buttons supplied through SetOverlappingButtons, and reports double taps through the
 * callback given to SetOnDoubleTapAction.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using UnityStandardAssets.CrossPlatformInput;

namespace Common
{
    public class StickController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler 
    {
        [SerializeField]
        private RectTransform _stickArea, _stickCenter;
        [SerializeField]
        private Image[] _skickGraphics;

        /// <summary>
        /// Maximum knob offset from the press point, in the same units as the pointer positions; it
        /// is also the divisor that maps that offset onto the -1..1 axis range.
        /// </summary>
        const int MovementRange = 100;
        const string horizontalAxisName = "Horizontal";
        const string verticalAxisName = "Vertical";

        private CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis;
        private CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis;

        /// <summary>
        /// Set by a two-tap touch end and cleared by the next touch that begins inside the rect, so
        /// the callback alternates between true and false.
        /// </summary>
        private bool _isDoubleTapped;
        private bool _initStick = false;
        /// <summary>
        /// Last state applied by SetStickAreaState: true means active at full alpha, false means
        /// resting and dimmed.
        /// </summary>
        private bool _currentState;
        private Vector2 _startPosition;
        private Vector3 _stickCenterDefaultPosition, _stickAreaDefaultPosition;
        private UnityEngine.UI.Button[] _overlappingButtons;
        private Action<bool> _onDoubleTap;
        private RectTransform _rectTransform;
        /// <summary>
        /// Original colours of the stick graphics, captured on the first SetAlpha call.
        /// </summary>
        private Color[] _colorDefaut;

        private void Awake()
        {
            _rectTransform = (RectTransform)transform;
        }

        private void Start()
        {
            CheckInitStick();
        }

        public void SetOverlappingButtons(UnityEngine.UI.Button[] overlappingButtons)
        {
            _overlappingButtons = overlappingButtons;
        }

        void OnEnable()
        {
            // OnEnable runs before Start, so the defaults are captured here on first enable; the
            // call in Start then finds the flag already set.
            CheckInitStick();
            m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);
            m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);
        }

        void OnDisable()
        {
            SetStickAreaState(false);
            if (m_HorizontalVirtualAxis != null)
            {
                // The axis is zeroed before it is unregistered, so readers are not left with the
                // last drag value.
                m_HorizontalVirtualAxis.Update(0);
                CrossPlatformInputManager.UnRegisterVirtualAxis(horizontalAxisName);
            }
            if (m_VerticalVirtualAxis != null)
            {
                m_VerticalVirtualAxis.Update(0);
                CrossPlatformInputManager.UnRegisterVirtualAxis(verticalAxisName);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            SetStickAreaState(true);
            _startPosition = eventData.position;
            // The stick area and the knob both jump to the press point, which becomes the origin
            // for the drag offset.
            _stickArea.position = eventData.position;
            _stickCenter.position = eventData.position;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            SetStickAreaState(false);
            m_HorizontalVirtualAxis.Update(0f);
            m_VerticalVirtualAxis.Update(0f);
        }

        private void CheckInitStick()
        {
            if (!_initStick)
            {
                _stickAreaDefaultPosition = _stickArea.anchoredPosition;
                _stickCenterDefaultPosition = _stickCenter.anchoredPosition;
                // State is forced to true so the following call to SetStickAreaState(false) sees a
                // change and actually resets and dims the stick at startup.
                _currentState = true;
                SetStickAreaState(false);
                _initStick = true;
            }
        }

        private void SetStickAreaState(bool state)
        {
            // Acts only on a change of state, so repeated calls from OnDrag on every drag event
            // cost nothing once the stick is active.
            if (_currentState != state)
            {
                if (!state)
                {
                    Debug.Log(_stickAreaDefaultPosition + " " + _stickCenterDefaultPosition);
                    _stickArea.anchoredPosition = _stickAreaDefaultPosition;
                    _stickCenter.anchoredPosition = _stickCenterDefaultPosition;
                }

                SetAlpha(state ? 1 : 0.3f);

                _currentState = state;
            }
        }

        private void SetAlpha(float alpha)
        {
            // The original colours are cached once, so each call scales the original alpha rather
            // than the current one. For example, an alpha of 0.8 becomes 0.24 when dimmed and
            // returns to 0.8, instead of shrinking with each toggle.
            if (_colorDefaut == null)
            {
                _colorDefaut = new Color [_skickGraphics.Length]; 
                for (int i = 0; i < _skickGraphics.Length; i++)
                {
                    _colorDefaut[i] = _skickGraphics[i].color;
                }
            }

            for (int i = 0; i < _skickGraphics.Length; i++)
            {
                Color c = _colorDefaut[i];
                c.a *= alpha;
                _skickGraphics[i].color = c;
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            SetStickAreaState(true);
            Vector2 d = eventData.position - _startPosition;
            // Example: a press at (500,300) and a pointer at (700,300) give d=(200,0), which is
            // clamped to (100,0), so the knob sits at (600,300).
            Vector2 clampedDelta = Vector2.ClampMagnitude(d, MovementRange);
            _stickCenter.position = new Vector3(_startPosition.x + clampedDelta.x, _startPosition.y + clampedDelta.y);
            UpdateVirtualAxes(_stickCenter.position);
        }

        public void SetOnDoubleTapAction(Action<bool> onDoubleTap)
        {
            _onDoubleTap = onDoubleTap;
        }

        void UpdateVirtualAxes(Vector2 value)
        {
            // Negating y and then negating x when updating makes both axes equal (knob - start) /
            // MovementRange. A knob at (600,350) from start (500,300) gives Horizontal 1 and
            // Vertical 0.5.
            var delta = _startPosition - value;
            delta.y = -delta.y;
            delta /= MovementRange;
            m_HorizontalVirtualAxis.Update(-delta.x);
            m_VerticalVirtualAxis.Update(delta.y);
        }

        private void Update()
        {
            if (Input.touchCount > 0)
            {
                foreach (Touch touch in Input.touches)
                {
                    // A touch counts only if it lands inside this element and outside every
                    // interactable overlapping button.
                    if (GetScreenCoordinates(_rectTransform).Contains(touch.position) && !CheckButtonsOverlap(touch.position))
                    {
                        // This is checked before the double-tap end, so while the flag is set, any
                        // new touch inside the rect first reports false.
                        if (_isDoubleTapped && touch.phase == TouchPhase.Began)
                        {
                            _isDoubleTapped = false;
                            _onDoubleTap?.Invoke(false);
                        }
                        else if (touch.phase == TouchPhase.Ended && touch.tapCount == 2)
                        {
                            _isDoubleTapped = true;
                            _onDoubleTap?.Invoke(true);
                        }
                    }
                }
            }
        }

        private bool CheckButtonsOverlap(Vector2 position)
        {
            foreach (var item in _overlappingButtons)
            {
                // Null entries, destroyed buttons and non-interactable buttons are ignored, so
                // only live interactable buttons can block a touch.
                if (item != null && item.transform != null && item.IsInteractable())
                {
                    if (GetScreenCoordinates((RectTransform)item.transform).Contains(position))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private Rect GetScreenCoordinates(RectTransform uiElement)
        {
            var worldCorners = new Vector3[4];
            uiElement.GetWorldCorners(worldCorners);

            // GetWorldCorners returns bottom-left first and top-right third, so corners 0 and 2
            // give the rect's origin and size.
            var result = new Rect(
                          worldCorners[0].x,
                          worldCorners[0].y,
                          worldCorners[2].x - worldCorners[0].x,
                          worldCorners[2].y - worldCorners[0].y);
            return result;
        }
    }
}

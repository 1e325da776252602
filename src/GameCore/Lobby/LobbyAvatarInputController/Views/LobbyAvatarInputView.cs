/*
 * Rotates, hops and fires a lobby skin model from pointer input, and plays an idle routine when
 * the model is left alone. Pointer handlers only set flags and timers; Update then runs each
 * active state every frame in a fixed order, moving the model by lerping its rotation and
 * position. The binder supplies the model and the weapon cooldown, and receives the ShotFromView
 * and JumpFromView events. Most states read _currentModelObject, so the model has to arrive
 * through SetCurrentSkinModel before input or the idle countdown reaches them.
 */
using System;
using Engine.LBV.Interfaces;
using General.SkinAvatarInputController.Enums;
using General.UiUtility;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameCore.Lobby.LobbyAvatarInputController.Views
{
	public class LobbyAvatarInputView : MonoBehaviour, IView<ESkinAvatarInputLogicUnit>, 
		IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
	{
		[SerializeField] 
		private RectTransform _areaForRotationAndJump;
		
		[SerializeField] 
		private RectTransform _areaForShot;

		private const float DragRotationSpeed = 0.5f;
		private const float ReturningBackSpeed = 1.5f;
		/// <summary>
		/// Tolerance handed to AlmostEquals by all three rotation lerps to decide that the model
		/// has reached its target.
		/// </summary>
		private const float MinDeltaToStopRotation = 1.5f;
		private const float JumpDelay = 1f;
		private const float JumpHalfTime = 0.3f;
		
		/// <summary>
		/// Height in world units that the jump rises above the position captured when the model was
		/// set.
		/// </summary>
		private const float JumpUpperPositionCoefficient = 0.75f;

		private const float IdleTimerValue = 5f;
		private const float IdleReturnBackSpeed = 5f;
		private const int IdleShotsCount = 5;
		private const int IdleMoveMinAngle = -120;
		private const int IdleMoveMaxAngle = 90;
		
		private GameObject _currentModelObject;
		private float _currentModelWeaponCooldown;

		private bool _isReturningBack;
		private bool _isDragging;
		private bool _isJumping;
		private bool _isShooting;

		private bool _isIdleMoving;
		private bool _isIdleReturningBack;

		private Vector3 _lowerPosition;
		private Vector3 _upperPosition;
		
		private float _jumpTimer;
		private float _shotTimer;
		private float _lerpCoefficient;

		/// <summary>
		/// Null means no cooldown is running, so these nullable timers also act as the flags that
		/// allow the next action.
		/// </summary>
		private float? _jumpDelayTimer;
		private float? _shotDelayTimer;

		private float? _idleTimer;
		private float? _idleShotTimer;
		/// <summary>
		/// Length of the cooldown started on pointer release, which blocks the immediate shot of
		/// the next press.
		/// </summary>
		private float _shotDelayTimerMaxValue;
		private int _currentIdleShotsCount;

		private Quaternion _currentRotation;
		private Quaternion _zeroRotation;
		private Quaternion _targetIdleRotation;
		
		private IUiUtility _uiUtility;
		private IBinder<ESkinAvatarInputLogicUnit> _binder;

		public void BinderInitialize(IBinder<ESkinAvatarInputLogicUnit> binder)
		{
			_binder = binder;
			
			_binder.AddListenerObject(ESkinAvatarInputLogicUnit.SetCurrentSkinModel, SetCurrentSkinModel);
			_binder.AddListenerObject(ESkinAvatarInputLogicUnit.SetCurrentSkinWeaponCooldown, SetCurrentSkinWeaponCooldown);
		}
		
		public void SetDependencies(IUiUtility uiUtility) 
			=> _uiUtility = uiUtility;

		private void SetCurrentSkinModel(object someObject)
		{
			// The unboxing casts throw InvalidCastException unless the binder passes a GameObject
			// here and a boxed float in the cooldown handler.
			_currentModelObject = (GameObject) someObject;
			// Yaw is reset to identity and that pose is stored as the rest rotation both return
			// lerps aim for; the current world position becomes the floor of the jump.
			_currentModelObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
			_currentRotation = _currentModelObject.transform.localRotation;
			_zeroRotation = _currentModelObject.transform.localRotation;
			_lowerPosition = _currentModelObject.transform.position;
			_upperPosition = _lowerPosition + Vector3.up * JumpUpperPositionCoefficient;

			// Clears flags and idle timers so that a state left from the previous model does not
			// keep driving the new one.
			ResetStateValues();
		}

		private void SetCurrentSkinWeaponCooldown(object someObject)
		{
			var cooldown = (float) someObject;
			
			_currentModelWeaponCooldown = cooldown;
			_shotDelayTimerMaxValue = cooldown;
		}

		private void Awake() => ResetStateValues();

		private void ResetStateValues()
		{
			_isReturningBack = false;
			_isDragging = false;
			_isJumping = false;
			_isShooting = false;
			
			ResetIdleState();
		}

		/// <summary>
		/// Nulling _idleTimer makes the next CheckIdleAnimationTimer start a fresh 5-second
		/// countdown, so every pointer action postpones the idle routine.
		/// </summary>
		private void ResetIdleState()
		{
			_isIdleMoving = false;
			_isIdleReturningBack = false;
			
			_idleTimer = null;
			_idleShotTimer = null;
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			// A press counts as a shot only when it is outside the rotation and jump area and
			// inside the shot area, so where the two overlap the rotation area wins.
			var isClickInsideAreaForShot = !_uiUtility
				                               .GetScreenCoordinates(_areaForRotationAndJump)
				                               .Contains(eventData.position) && _uiUtility
				                               .GetScreenCoordinates(_areaForShot)
				                               .Contains(eventData.position);
			
			//Shot
			if (_isDragging == false && isClickInsideAreaForShot)
			{
				ResetIdleState();

				_isReturningBack = true;
				_isShooting = true;

				// The first shot fires at once only if the post-release cooldown has run out;
				// ShotState then repeats it every cooldown while the pointer stays down.
				if (_shotDelayTimer.HasValue == false)
				{
					_binder.InvokeEvent(ESkinAvatarInputLogicUnit.ShotFromView);
					_shotTimer = _currentModelWeaponCooldown;
				}
			}
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			ResetIdleState();

			_isReturningBack = true;
			_isShooting = false;

			// A cooldown that is already running is not restarted by a later release.
			if (_shotDelayTimer.HasValue == false)
				_shotDelayTimer = _shotDelayTimerMaxValue;

			var isClickInsideAreaForRotationAndJump = _uiUtility
				                                          .GetScreenCoordinates(_areaForRotationAndJump)
				                                          .Contains(eventData.position);
			
			//Jump
			if (_isDragging == false && _isJumping == false && _jumpDelayTimer.HasValue == false && isClickInsideAreaForRotationAndJump)
			{
				_binder.InvokeEvent(ESkinAvatarInputLogicUnit.JumpFromView);
				_jumpDelayTimer = JumpDelay;
				// Starting at -JumpHalfTime makes the squared coefficient in JumpState run from 1
				// down to 0 and back to 1, so the model goes floor, top, floor over 0.6 seconds.
				_jumpTimer = -JumpHalfTime;

				_isJumping = true;
			}
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			var isClickInsideAreaForRotationAndJump = _uiUtility
				                                          .GetScreenCoordinates(_areaForRotationAndJump)
				                                          .Contains(eventData.position);
			
			if (isClickInsideAreaForRotationAndJump)
			{
				ResetIdleState();
				
				_isReturningBack = false;
				_isDragging = true;
			}
		}
		
		public void OnDrag(PointerEventData eventData)
		{
			if (_isDragging)
			{
				var rotY = -eventData.delta.x * DragRotationSpeed;
				
				// A 10-pixel drag to the right gives rotY = -5, turning the model 5 degrees; this
				// writes the transform directly and leaves _currentRotation stale until the drag
				// ends.
				_currentModelObject.transform.rotation *= Quaternion.Euler(0f, rotY, 0f);
			}
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			_isDragging = false;
			_isReturningBack = true;
			// Capturing the dragged pose lets ReturnBackState lerp from where the drag stopped
			// instead of jumping back to the older _currentRotation.
			_currentRotation = _currentModelObject.transform.localRotation;
		}

		private void Update()
		{
			if (_isReturningBack)
				ReturnBackState();
			
			if (_isJumping)
				JumpState();

			if (_jumpDelayTimer.HasValue)
				JumpDelayTimerState();

			if (_isShooting)
				ShotState();

			if (_shotDelayTimer.HasValue)
				ShotDelayTimerState();
			
			CheckIdleAnimationTimer();
			
			if (_isIdleMoving)
				IdleMovingState();
			
			if (_idleShotTimer.HasValue)
				IdleShotState();
			
			if (_isIdleReturningBack)
				IdleReturnBackState();
		}

		private void ReturnBackState()
		{
			// Lerping from the current value with a per-frame factor gives an eased approach: at
			// 60 fps the factor is about 0.025, closing roughly 2.5% of the remaining angle each
			// frame.
			_currentRotation = Quaternion.Lerp(_currentRotation, _zeroRotation, Time.deltaTime * ReturningBackSpeed);
			_currentModelObject.transform.localRotation = _currentRotation;

			if (_currentRotation.AlmostEquals(_zeroRotation, MinDeltaToStopRotation))
				_isReturningBack = false;
		}

		private void JumpState()
		{
			_jumpTimer += Time.deltaTime;
			_lerpCoefficient = _jumpTimer / JumpHalfTime;

			// Vector3.Lerp clamps its factor to 0..1, so an overshoot on the last frame still
			// lands on the floor. Example: at _jumpTimer -0.15 the coefficient is -0.5, squared
			// 0.25, placing the model a quarter of the way from the top toward the floor.
			_currentModelObject.transform.position = 
				Vector3.Lerp(_upperPosition, _lowerPosition, _lerpCoefficient * _lerpCoefficient);

			if (_jumpTimer >= JumpHalfTime)
				_isJumping = false;
		}

		private void JumpDelayTimerState()
		{
			_jumpDelayTimer -= Time.deltaTime;

			if (_jumpDelayTimer <= 0f)
				_jumpDelayTimer = null;
		}

		private void ShotState()
		{
			_shotTimer -= Time.deltaTime;

			if (_shotTimer <= 0f)
			{
				_binder.InvokeEvent(ESkinAvatarInputLogicUnit.ShotFromView);
				_shotTimer = _currentModelWeaponCooldown;
			}
		}

		private void ShotDelayTimerState()
		{
			_shotDelayTimer -= Time.deltaTime;

			if (_shotDelayTimer <= 0f)
				_shotDelayTimer = null;
		}

		/// <summary>
		/// Starts the countdown when none is running, and drains it only while every other state is
		/// inactive, so any activity holds it at its current value.
		/// </summary>
		private void CheckIdleAnimationTimer()
		{
			if (_idleTimer.HasValue == false)
				_idleTimer = IdleTimerValue;

			else if 
				(_isReturningBack == false && 
				 _isJumping == false && 
				 _isShooting == false && 
				 _isDragging == false && 
				 _isIdleMoving == false && 
				 _idleShotTimer.HasValue == false && 
				 _isIdleReturningBack == false)
			{
				_idleTimer -= Time.deltaTime;

				if (_idleTimer <= 0f)
				{
					_currentRotation = _currentModelObject.transform.localRotation;
					
					_targetIdleRotation = 
						Quaternion.Euler
							(_currentModelObject.transform.localEulerAngles.x, 
								_currentModelObject.transform.localEulerAngles.y + UnityEngine.Random.Range(IdleMoveMinAngle, IdleMoveMaxAngle), 
								_currentModelObject.transform.localEulerAngles.z);
					
					// Leaving the timer null makes the countdown restart from 5 seconds once the
					// idle routine has finished.
					_idleTimer = null;

					_isIdleMoving = true;
				}
			}
		}
		
		private void IdleMovingState()
		{
			_currentRotation = Quaternion.Lerp(_currentRotation, _targetIdleRotation, Time.deltaTime * IdleReturnBackSpeed);
			_currentModelObject.transform.localRotation = _currentRotation;

			if (_currentRotation.AlmostEquals(_targetIdleRotation, MinDeltaToStopRotation))
			{
				// Reaching the target fires one shot at once and arms five more at weapon-cooldown
				// intervals, six shots in all, before the model turns back.
				_idleShotTimer = _currentModelWeaponCooldown;
				_currentIdleShotsCount = IdleShotsCount;

				_binder.InvokeEvent(ESkinAvatarInputLogicUnit.ShotFromView);
				
				_isIdleMoving = false;
			}
		}

		private void IdleShotState()
		{
			_idleShotTimer -= Time.deltaTime;
			
			if (_idleShotTimer <= 0f)
			{
				_binder.InvokeEvent(ESkinAvatarInputLogicUnit.ShotFromView);
				_currentIdleShotsCount--;
				_idleShotTimer = _currentModelWeaponCooldown;

				if (_currentIdleShotsCount <= 0)
				{
					_idleShotTimer = null;
					_isIdleReturningBack = true;
				}
			}
		}
		
		private void IdleReturnBackState()
		{
			// Same easing as ReturnBackState, but more than three times faster because
			// IdleReturnBackSpeed is 5 against 1.5.
			_currentRotation = Quaternion.Lerp(_currentRotation, _zeroRotation, Time.deltaTime * IdleReturnBackSpeed);
			_currentModelObject.transform.localRotation = _currentRotation;
			
			if (_currentRotation.AlmostEquals(_zeroRotation, MinDeltaToStopRotation))
				_isIdleReturningBack = false;
		}

		/// <summary>
		/// The null check covers a view destroyed before BinderInitialize was called.
		/// </summary>
		public void OnDestroy() => _binder?.Dispose();
	}
}

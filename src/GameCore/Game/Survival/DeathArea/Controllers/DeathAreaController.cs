/*
 * Runs a shrinking circular zone through a series of steps read from the data provider, as a
 * coroutine started by Run. Each step waits, shows the area, picks a target centre, and then
 * blends the size factor and position over game time, sending both to the view through the binder.
 * The master client works out the target centre from character positions and publishes it as a
 * network property. Other clients wait for that property change. BinderInitialize must run before
 * Initialize, because Initialize raises an event through the binder.
 */
using System.Collections;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.LBV.Enums;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.GameTimeProvider;
using GameCore.Game.Survival.DeathArea.Data;
using GameCore.Game.Survival.DeathArea.Enums;
using GameCore.Game.Survival.DeathArea.Interfaces;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.Survival.DeathArea.Controllers
{
    public class DeathAreaController : IDeathAreaController, ILogic<EDeathAreaLogicUnit>, System.IDisposable
    {
        /// <summary>
        /// Key of the network property that carries each step's target centre. The master writes it
        /// and the other clients read it.
        /// </summary>
        private const string DeathAreaStepRunProperty = "DeathAreaStepRun";

        private readonly ICharactersStorage _charactersStorage;
        private readonly INetworkProperties _networkProperties;
        private readonly IGameTimeProvider _gameTimeProvider;
        private readonly IDeathAreaDataProvider _dataProvider;
        private readonly IUnityAPI _unityAPI;

        private IBinder<EDeathAreaLogicUnit> _binder;
        
        /// <summary>
        /// Keeps a second coroutine from starting in Run. When it is false, the waits and the
        /// blending loops stop early.
        /// </summary>
        private bool _runProcess;
        /// <summary>
        /// Set by the property-change callback. It is cleared by Run and again after the client
        /// reads the published target.
        /// </summary>
        private bool _changeProperty;
        /// <summary>
        /// Multiplier on _startDiameter. For example, a start diameter of 100 and a factor of 0.5
        /// give a Diameter of 50.
        /// </summary>
        private float _factor;
        private float _startDiameter;

        public event System.Action<bool> OnChangeShow;

        public float Diameter => _startDiameter * _factor;
        public bool IsShow { get; private set; } = false;
        public Vector3 Position { get; private set; }
        /// <summary>
        /// Moves the area along negative x by the start diameter, so a diameter of 100 gives (-100,
        /// 0, 0).
        /// </summary>
        public Vector3 HidePosition => Vector3.left * _startDiameter;

        public DeathAreaController(ICharactersStorage charactersStorage, IDeathAreaDataProvider dataProvider, IUnityAPI unityAPI, INetworkProperties networkProperties, IGameTimeProvider gameTimeProvider)
        {
            _charactersStorage = charactersStorage;
            _networkProperties = networkProperties;
            _gameTimeProvider = gameTimeProvider;
            _dataProvider = dataProvider;
            _unityAPI = unityAPI;
        }
        
        public void BinderInitialize(IBinder<EDeathAreaLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerVector3(EDeathAreaLogicUnit.SetPositionFromView, SetPositionFromView);
        }

        public void Initialize(float diameter)
        {
            _networkProperties.SubscribeChangeProperty(DeathAreaStepRunProperty, OnChangeProperty);
            _changeProperty = false;
            _startDiameter = diameter;
            // Asks the view for its current position. The answer comes back through the
            // SetPositionFromView listener registered in BinderInitialize.
            _binder.InvokeEvent(EDeathAreaLogicUnit.GetPositionFromLogic, null);
        }

        private void OnChangeProperty()
        {
            _changeProperty = true;
        }

        public void Run()
        {
            // Clears any property change received before this run, so it is not taken as the first
            // step's target.
            _changeProperty = false;

            if (!_runProcess)
            {
                _unityAPI.StartCoroutineDelegate(RunProcess());
            }
        }

        private IEnumerator RunProcess()
        {
            _factor = 1f;
            _runProcess = true;
            
            int stepIndex = 0;
            
            while (_runProcess)
            {
                // A null result marks the end of the steps. The area then moves to HidePosition
                // and the property subscription is removed.
                DeathAreaStepData current = _dataProvider.GetStepData(stepIndex);
                if (current != null)
                {
                    // Each step waits DelayAfter, then runs the step, then waits DelayBefore.
                    yield return _unityAPI.StartCoroutineDelegate(WaitForSeconds(current.DelayAfter));
                    yield return _unityAPI.StartCoroutineDelegate(RunningStep(current));
                    yield return _unityAPI.StartCoroutineDelegate(WaitForSeconds(current.DelayBefore));
                    stepIndex++;
                }
                else
                {
                    Position = HidePosition;
                    _binder.InvokeEvent(EDeathAreaLogicUnit.SetPosition, Position);
                    _networkProperties.UnSubscribeChangeProperty(DeathAreaStepRunProperty, OnChangeProperty);
                    _runProcess = false;
                    yield break;
                }
            }
        }

        private IEnumerator WaitForSeconds(float timeWait)
        {
            // Measured in the provider's game time. The wait ends early once _runProcess is false.
            float timeEndWait = _gameTimeProvider.GameTime + timeWait;
            while (_runProcess && _gameTimeProvider.GameTime < timeEndWait)
            {
                yield return null;
            }
        }

        private IEnumerator RunningStep(DeathAreaStepData data)
        {
            Vector3 pointFrom = Position;
            SetDeathAreaShow(true);
            Vector3 pointTo;
            
            // The master computes and publishes the target at once. Other clients poll every
            // frame. If a client becomes master while it waits, it computes and publishes the
            // target itself, and the loop ends when that property change is reported back.
            if (_networkProperties.LocalPlayerIsMaster)
            {
                pointTo = FindPosition(data, pointFrom, _factor);
                _networkProperties.SetProperty(DeathAreaStepRunProperty, pointTo);
            }
            else
            {
                while (!_changeProperty)
                {
                    if (_networkProperties.LocalPlayerIsMaster)
                    {
                        pointTo = FindPosition(data, pointFrom, _factor);
                        _networkProperties.SetProperty(DeathAreaStepRunProperty, pointTo);
                    }

                    yield return null;
                }

                // The property value is cast to Vector3 when read.
                pointTo = (Vector3) _networkProperties.GetProperty(DeathAreaStepRunProperty);
                _changeProperty = false;
            }
            
            float factorFrom = _factor;
            float factorTo = data.TargetRadius;
            float startTime = _gameTimeProvider.GameTime;
            float counterTime = 0f;
            
            SetDeathAreaDamage(data.Damage);
            
            // Example: factorFrom 1, TargetRadius 0.5 and DecreaseTime 10. At 4 seconds the
            // interpolator is 0.4 and the factor is 0.8. The final frame clamps to 1 and reaches
            // the target. With DecreaseTime 0 the loop does not run, so the size and position stay
            // unchanged.
            while (_runProcess && counterTime < data.DecreaseTime)
            {
                counterTime = _gameTimeProvider.GameTime - startTime;
                float interpolator = Mathf.Clamp01(counterTime / data.DecreaseTime);
                _factor = factorFrom + (factorTo - factorFrom) * interpolator;
                Position = Vector3.Lerp(pointFrom, pointTo, interpolator);
            
                _binder.InvokeEvent(EDeathAreaLogicUnit.SetSize, Diameter);
                _binder.InvokeEvent(EDeathAreaLogicUnit.SetPosition, Position);
                
                yield return null;
            }
        }

        private void SetDeathAreaShow(bool value)
        {
            if (IsShow != value)
            {
                // The assignment stores the new value, and the branch is chosen by that same
                // value.
                if (IsShow = value)
                {
                    _binder.InvokeEvent(EDeathAreaLogicUnit.Show, Diameter);
                }
                else
                {
                    _binder.InvokeEvent(EDeathAreaLogicUnit.Hide, null);
                }

                OnChangeShow?.Invoke(value);
            }
        }

        private void SetDeathAreaDamage(float damage)
        {
            // Only local characters receive the damage value.
            foreach (ICharacter character in _charactersStorage.GetCharacters())
            {
                if (character.IsLocal)
                {
                    character.AvatarHittingController.SetDeathAreaDamage(damage);
                }
            }
        }
        
        private Vector3 FindPosition(DeathAreaStepData data, Vector3 areaPosition, float factor)
        {
            // The first step keeps the current centre instead of searching for a new one.
            if (data.StepIndex == 0)
            {
                return areaPosition;
            }

            // Passes the new radius and the gap between the current and target radii. For example,
            // a start diameter of 100, factor 1 and TargetRadius 0.5 give 25 and 25.
            DeathAreaFinderPoints finderPoints = new DeathAreaFinderPoints(new Vector2(areaPosition.x, areaPosition.z), _startDiameter * data.TargetRadius * 0.5f, _startDiameter * (factor - data.TargetRadius) * 0.5f, _charactersStorage.CharactersCount);
        
            foreach (ICharacter character in _charactersStorage.GetCharacters())
            {
                finderPoints.AddPointXZ(character.Position);
            }

            // The returned x and y are placed on the world x and z axes. The height of the current
            // area is kept.
            Vector3 point = finderPoints.GetMinPoints();
            return new Vector3(point.x, areaPosition.y, point.y);
        }

        /// <summary>
        /// Uses horizontal distance only and ignores y. The test is strict. Example: diameter 50
        /// and an offset of (20, any, 20) give 800, which is not below 625, so the result is false.
        /// </summary>
        public bool CheckPointInRadius(Vector3 point)
        {
            float radius = Diameter * 0.5f;
            
            var vector = point - Position;
            return (vector.x * vector.x + vector.z * vector.z) < radius * radius;
        }

        private void SetPositionFromView(Vector3 position)
        {
            Position = position;
        }

        public void Dispose()
        {
            // Only the event subscribers are cleared here.
            OnChangeShow = null;
        }
    }
}

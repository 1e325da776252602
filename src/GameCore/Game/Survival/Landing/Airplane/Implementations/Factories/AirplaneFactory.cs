/*
 * Assembles an airplane. It resolves start and finish points by id, instantiates the airplane
 * prefab from resources and binds a new controller to the prefab's view. It then binds a camera
 * controller to a view on the main camera and initializes the flight. Both point lookups come
 * first, so an unknown id throws before anything is instantiated. Missing view components are
 * added at runtime instead of failing.
 */
using System;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using Engine.LBV.Controllers;
using GameCore.Game.Survival.Landing.Airplane.Interfaces;
using GameCore.Game.Survival.Landing.Airplane.Interfaces.Factories;
using GameCore.Game.Survival.Landing.Airplane.Views;
using GameCore.Game.Survival.SpawnPoints.Interfaces;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GameCore.Game.Survival.Landing.Airplane.Implementations.Factories
{
    public class AirplaneFactory : IAirplaneFactory
    {
        private const string AirplanePrefabPath = "Airplane/Airplane";

        private readonly ISpawnPointProviderAirplane _spawnPointProviderAirplane;
        private readonly IUnityResourceProvider _resourceProvider;
        private readonly IUnityEventMediator _unityEventMediator;

        public AirplaneFactory(ISpawnPointProviderAirplane spawnPointProviderAirplane,
            IUnityResourceProvider resourceProvider, IUnityEventMediator unityEventMediator)
        {
            _spawnPointProviderAirplane = spawnPointProviderAirplane;
            _resourceProvider = resourceProvider;
            _unityEventMediator = unityEventMediator;
        }

        public IAirplaneController CreateAirplane(string startPointId, string finishPointId)
        {
            var startPoint = GetSpawnPoint(startPointId);
            var finishPoint = GetSpawnPoint(finishPointId);

            var prefab = _resourceProvider.LoadAsset<GameObject>(AirplanePrefabPath);
            if (prefab == null)
            {
                // A missing prefab throws, after the spawn points have already been checked.
                throw new Exception($"Error. Prefab: {AirplanePrefabPath} - not found in resources.");
            }

            var airplaneObject = Object.Instantiate(prefab);
            var airplaneView = airplaneObject.GetComponent<AirplaneControllerView>();
            if (airplaneView == null)
            {
                // Prefabs without the view component get one added, so the controller always has a
                // view to bind to.
                airplaneView = airplaneObject.AddComponent<AirplaneControllerView>();
            }

            var airplaneController = new AirplaneController(_unityEventMediator);
            airplaneController.Bind(airplaneView);

            var cameraObject = Camera.main.gameObject;
            var cameraView = cameraObject.GetComponent<AirplaneCameraView>();
            if (cameraView == null)
            {
                // The component stays on the main camera, so later airplanes reuse it through
                // GetComponent.
                cameraView = cameraObject.AddComponent<AirplaneCameraView>();
            }

            var airplaneCameraController = new AirplaneCameraController();
            airplaneCameraController.Bind(cameraView);
            airplaneController.SetAirplaneCameraController(airplaneCameraController);

            // Initialize raises position, forward and camera-parent events, so it runs only after
            // the controller is bound to its view.
            airplaneController.Initialize(startPoint, finishPoint);

            return airplaneController;
        }

        private SpawnPointInfo GetSpawnPoint(string pointId)
        {
            var spawnPoint = _spawnPointProviderAirplane.GetSpawnPointById(pointId);
            if (spawnPoint == null)
            {
                // An id that resolves to no point stops creation with an exception instead of
                // returning null.
                throw new Exception($"Error. Airplane spawn point: {pointId} - not found.");
            }

            return spawnPoint;
        }
    }
}

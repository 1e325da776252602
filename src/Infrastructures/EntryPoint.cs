/*
 * Stays alive across scene loads and owns the SharedContainer. Each loaded scene disposes the
 * previous infrastructure. When the scene's name parses as an ESceneType it gets a matching new
 * one, with Game and Polygon sharing GameInfrastructure. Frames, pause and quit go to the
 * container and the current infrastructure. The class also gives coroutines and physics queries to
 * code that holds it as IUnityAPI.
 */
using System;
using System.Collections;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Infrastructure.Interfaces;
using General.Enums;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Infrastructures
{
    public class EntryPoint : MonoBehaviour, IUnityAPI
    {
        private IInfrastructure _infrastructure;

        public SharedContainer SharedContainer { get; private set; }

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            SharedContainer = new SharedContainer(this);
            // Awake runs as the component is added, before Host.Boot loads the first scene, so
            // that first load already creates an infrastructure.
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            _infrastructure?.Dispose();
            // A scene whose name is not an ESceneType, or maps to none below, runs with no
            // infrastructure until the next load.
            _infrastructure = Enum.TryParse(scene.name, out ESceneType sceneType) ? CreateInfrastructure(sceneType) : null;
            _infrastructure?.Initialization();
        }

        private IInfrastructure CreateInfrastructure(ESceneType sceneType)
        {
            switch (sceneType)
            {
                case ESceneType.Login:
                    return new LoginInfrastructure(SharedContainer);
                case ESceneType.Loading:
                    return new LoadingInfrastructure(SharedContainer);
                case ESceneType.Base:
                    return new BaseInfrastructure(SharedContainer);
                case ESceneType.Lobby:
                    return new LobbyInfrastructure(SharedContainer);
                case ESceneType.Game:
                case ESceneType.Polygon:
                    return new GameInfrastructure(SharedContainer);
                default:
                    return null;
            }
        }

        private void Update()
        {
            _infrastructure?.CustomUpdate(Time.deltaTime);
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            SharedContainer.OnApplicationPause(pauseStatus);
            _infrastructure?.OnApplicationPause(pauseStatus);
        }

        private void OnApplicationQuit()
        {
            SharedContainer.OnApplicationQuit();
            _infrastructure?.OnApplicationQuit();
        }

        private void OnDestroy()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            // The infrastructure is disposed before the container it was built with.
            _infrastructure?.Dispose();
            SharedContainer?.Dispose();
        }

        public Coroutine StartCoroutineDelegate(IEnumerator routine)
        {
            return StartCoroutine(routine);
        }

        public void StopCoroutineDelegate(IEnumerator routine)
        {
            // Unity stops a coroutine by enumerator only when given the same instance that was
            // passed to StartCoroutineDelegate.
            StopCoroutine(routine);
        }

        public bool PhysicsRaycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Physics.Raycast(ray, out hitInfo, maxDistance);
        }

        public bool PhysicsLinecast(Vector3 start, Vector3 end, int layerMask)
        {
            // Unlike PhysicsRaycast, this takes a layer mask.
            return Physics.Linecast(start, end, layerMask);
        }
    }
}

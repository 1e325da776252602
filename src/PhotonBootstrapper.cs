/*
 * Creates the Photon networking services and registers them in a Zenject container under the
 * game's network interfaces. Bind puts most of the services on one new GameObject that survives
 * scene loads, links the matchmaking component to the room creator and joiner, and binds each one
 * as an instance. Dispose later resolves eight of those services from the same container and
 * disposes them, so Bind has to run first.
 */
using System;
using General.Enums;
using GameCore.Lobby.RoomSelector.Common;
using Network.Common.Data;
using Network.Interfaces;
using Network.Interfaces.Factories;
using Network.PhotonCloud;
using Photon.Realtime;
using UnityEngine;
using Zenject;

public class PhotonBootstrapper : INetworkBootstrapper, IDisposable
{
    /// <summary>
    /// Received from the caller; Bind and Dispose both work on this same container.
    /// </summary>
    private readonly DiContainer _container;

    public PhotonBootstrapper(DiContainer container)
    {
        _container = container;
    }

    public void Bind()
    {
        GameObject gameObject = new GameObject("_Photon");
        // Keeping the object across scene loads keeps every component added to it alive after the
        // scene changes, and with them every instance bound below.
        UnityEngine.Object.DontDestroyOnLoad(gameObject);

        PhotonService service = gameObject.AddComponent<PhotonService>();

        PhotonConnector connector = gameObject.AddComponent<PhotonConnector>();
        PhotonDiconnectObserver disconnect = gameObject.AddComponent<PhotonDiconnectObserver>();
        PhotonRoomCreatorWrapper roomCreator = gameObject.AddComponent<PhotonRoomCreatorWrapper>();
        PhotonRoomsProvider roomsProvider = gameObject.AddComponent<PhotonRoomsProvider>();
        PhotonRoomJoinerWrapper roomJoiner = gameObject.AddComponent<PhotonRoomJoinerWrapper>();
        PhotonObjectEventProvider objectEventProvider = gameObject.AddComponent<PhotonObjectEventProvider>();
        PhotonPingProvider pingProvider = gameObject.AddComponent<PhotonPingProvider>();
        PhotonEventSystem eventSystem = gameObject.AddComponent<PhotonEventSystem>();
        PhotonRoomProperties properties = gameObject.AddComponent<PhotonRoomProperties>();
        PhotonMathmakingWrapper matchmaking = gameObject.AddComponent<PhotonMathmakingWrapper>();
        PhotonObjectCreator photonObjectCreator = new PhotonObjectCreator();
        PhotonRoomDataProviderWrapper photonRoomDataProviderWrapper = new PhotonRoomDataProviderWrapper();

        // Matchmaking gets the same creator and joiner objects that are bound below, so it shares
        // their state with anything that resolves those interfaces.
        matchmaking.SetNetworkRoomCreator(roomCreator);
        matchmaking.SetNetworkRoomJoiner(roomJoiner);

        _container.Bind<INetworkConnector>().FromInstance(connector);
        _container.Bind<INetworkDiconnectObserver>().FromInstance(disconnect);
        _container.Bind<INetworkRoomCreator<EGameMode>>().FromInstance(roomCreator);
        _container.Bind<INetworkRoomsProvider>().FromInstance(roomsProvider);
        _container.Bind<INetworkRoomJoiner<EGameMode>>().FromInstance(roomJoiner);
        _container.Bind<INetworkObjectEventProvider>().FromInstance(objectEventProvider);
        _container.Bind<INetworkPingProvider<CloudRegionCode>>().FromInstance(pingProvider);
        _container.Bind<INetworkProperties>().FromInstance(properties);
        _container.Bind<INetworkEventSystem>().FromInstance(eventSystem);
        // AsSingle lets Zenject construct the object creator and the time provider itself, one per
        // container, when first resolved, unlike the instance bindings around them.
        _container.Bind<INetworkObjectCreator>().To<PhotonObjectCreator>().AsSingle();
        _container.Bind<INetworkRoomDataProvider<EGameMode>>().FromInstance(photonRoomDataProviderWrapper);
        _container.Bind<INetworkTimeProvider>().To<PhotonTimeProvider>().AsSingle();
        _container.Bind<INetworkMatchmaking<EGameMode>>().FromInstance(matchmaking);
    }

    /// <summary>
    /// Each Resolve returns the instance bound in Bind. The time provider is AsSingle, so if
    /// nothing requested it earlier, resolving it here creates it only to dispose it.
    /// </summary>
    public void Dispose()
    {
        _container.Resolve<INetworkDiconnectObserver>().Dispose();
        _container.Resolve<INetworkRoomCreator<EGameMode>>().Dispose();
        _container.Resolve<INetworkRoomJoiner<EGameMode>>().Dispose();
        _container.Resolve<INetworkObjectEventProvider>().Dispose();
        _container.Resolve<INetworkPingProvider<CloudRegionCode>>().Dispose();
        _container.Resolve<INetworkProperties>().Dispose();
        _container.Resolve<INetworkEventSystem>().Dispose();
        _container.Resolve<INetworkTimeProvider>().Dispose();
    }

    /// <summary>
    /// Non-generic subclasses that fix the game mode type to EGameMode. The first three are the
    /// component types added in Bind.
    /// </summary>
    public class PhotonRoomCreatorWrapper : PhotonRoomCreator<EGameMode>
    {
    }

    public class PhotonRoomJoinerWrapper : PhotonRoomJoiner<EGameMode>
    {
    }

    public class PhotonMathmakingWrapper : PhotonMatchmaking<EGameMode>
    {
    }

    /// <summary>
    /// Created with new in Bind rather than added to the GameObject.
    /// </summary>
    public class PhotonRoomDataProviderWrapper : PhotonRoomDataProvider<EGameMode>
    {
    }
}

// Stand-in for Photon PUN classic's PhotonView (not the real library): RPCs run the [PunRPC] methods of the local object.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    private static readonly Dictionary<Type, MethodInfo[]> RpcMethodsCache = new Dictionary<Type, MethodInfo[]>();

    public int viewID;
    public int ownerId;
    public int instantiationId;
    public byte group;
    public List<Component> ObservedComponents = new List<Component>();

    public bool isMine
    {
        // Because isMasterClient is always true in this stub, every view counts as mine. In PUN
        // the master client only counts a view as its own when that view's owner is not active.
        get { return ownerId == PhotonNetwork.player.ID || PhotonNetwork.isMasterClient; }
    }

    public PhotonPlayer owner
    {
        get { return ownerId == PhotonNetwork.player.ID ? PhotonNetwork.player : null; }
    }

    public static PhotonView Get(Component component)
    {
        return component.GetComponent<PhotonView>();
    }

    public static PhotonView Get(GameObject gameObj)
    {
        return gameObj.GetComponent<PhotonView>();
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (!PhotonNetwork.inRoom)
        {
            Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" is not executed.");
            return;
        }

        parameters = parameters ?? new object[0];
        switch (target)
        {
            case PhotonTargets.All:
            case PhotonTargets.AllBuffered:
            case PhotonTargets.MasterClient:
                ExecuteRpc(methodName, parameters);
                break;
            case PhotonTargets.AllViaServer:
            case PhotonTargets.AllBufferedViaServer:
                PhotonNetwork.EnqueueIncoming(() => ExecuteRpc(methodName, parameters));
                break;
        }
    }

    private void ExecuteRpc(string methodName, object[] parameters)
    {
        if (this == null)
            return;

        var found = false;
        foreach (var behaviour in GetComponents<UnityEngine.MonoBehaviour>())
        {
            foreach (var method in GetRpcMethods(behaviour.GetType()))
            {
                // Only an exact parameter list matches here. PUN also runs a [PunRPC] method whose
                // extra last parameter is a PhotonMessageInfo, and fills that argument in.
                if (method.Name != methodName || !ParametersFit(method.GetParameters(), parameters))
                    continue;

                found = true;
                method.Invoke(behaviour, parameters);
                break;
            }
        }

        if (!found)
            Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute that takes " + parameters.Length + " argument(s).");
    }

    private static MethodInfo[] GetRpcMethods(Type type)
    {
        if (!RpcMethodsCache.TryGetValue(type, out var methods))
        {
            var list = new List<MethodInfo>();
            for (var current = type; current != null; current = current.BaseType)
            {
                foreach (var method in current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.IsDefined(typeof(PunRPC), true))
                        list.Add(method);
                }
            }
            methods = list.ToArray();
            RpcMethodsCache[type] = methods;
        }
        return methods;
    }

    private static bool ParametersFit(ParameterInfo[] expected, object[] given)
    {
        if (expected.Length != given.Length)
            return false;

        for (var i = 0; i < expected.Length; i++)
        {
            var type = expected[i].ParameterType;
            if (given[i] == null ? type.IsValueType : !type.IsInstanceOfType(given[i]))
                return false;
        }
        return true;
    }

    private void OnDestroy()
    {
        PhotonNetwork.NotifyViewDestroyed(this);
    }
}

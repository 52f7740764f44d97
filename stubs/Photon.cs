// Stand-in for Photon PUN classic (offline room): this client owns every view, an RPC runs at once on
// the view's own object, and PhotonNetwork.Instantiate/Destroy act locally. Not Photon's code.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
    }
}

public class PhotonView : Photon.MonoBehaviour
{
    public int viewID { get; set; }
    public bool isMine => true;

    // Calls every [PunRPC] method of that name whose parameters take the arguments, on each component
    // of this object (any access level, declared on the type or a base).
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        object[] args = parameters ?? new object[0];
        bool found = false;
        foreach (Component component in gameObject.components.ToArray())
        {
            if (component.destroyed)
            {
                continue;
            }
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = FindRpc(type, methodName, args);
                if (method != null)
                {
                    found = true;
                    try
                    {
                        method.Invoke(component, args);
                    }
                    catch (TargetInvocationException e) when (e.InnerException != null)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                    break;
                }
            }
        }
        if (!found)
        {
            Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName
                + "\" marked with the [PunRPC] attribute that takes " + args.Length + " argument(s).");
        }
    }

    static MethodInfo FindRpc(Type type, string methodName, object[] args)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
            | BindingFlags.DeclaredOnly;
        foreach (MethodInfo method in type.GetMethods(flags))
        {
            if (method.Name != methodName || method.GetCustomAttribute<PunRPC>() == null)
            {
                continue;
            }
            ParameterInfo[] ps = method.GetParameters();
            if (ps.Length != args.Length)
            {
                continue;
            }
            bool fits = true;
            for (int i = 0; i < ps.Length && fits; i++)
            {
                Type p = ps[i].ParameterType;
                fits = args[i] == null ? !p.IsValueType : p.IsInstanceOfType(args[i]);
            }
            if (fits)
            {
                return method;
            }
        }
        return null;
    }
}

public enum PhotonTargets
{
    AllBuffered = 3
}

public static class PhotonNetwork
{
    // Host: the prefabs Instantiate can spawn, by name (PUN loads them from Resources).
    public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        if (prefabName == null || !prefabs.TryGetValue(prefabName, out GameObject prefab) || prefab == null)
        {
            Debug.LogWarning("PhotonNetwork.Instantiate: no prefab named \"" + prefabName + "\".");
            return null;
        }
        return UnityEngine.Object.Instantiate(prefab, position, rotation);
    }

    public static void Destroy(GameObject targetGo)
    {
        UnityEngine.Object.Destroy(targetGo);
    }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

// Stand-in for Photon Unity Networking (PUN classic) and its cloud: not the network, only the
// members the game's scripts call. Every client runs in this one process, which plays the master
// client, so each RPC is delivered here.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        /// <summary>The PhotonView on the same object.</summary>
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

public enum PhotonTargets
{
    All,
    MasterClient,
    AllViaServer
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public struct PhotonMessageInfo
{
}

public class PhotonView : Photon.MonoBehaviour
{
    static int lastViewID;

    public int viewID;
    /// <summary>Set by whoever plays the network: true where this client owns the view.</summary>
    public bool isMine;
    /// <summary>The scripts whose state this view writes and reads (IPunObservable).</summary>
    public List<Component> ObservedComponents = new List<Component>();

    void Awake()
    {
        viewID = ++lastViewID;
    }

    /// <summary>
    /// Calls the [PunRPC] method of that name on this object's components. A name that none of
    /// them has is logged as an error and nothing runs.
    /// </summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        bool found = false;
        foreach (Component component in gameObject.GetComponents<Component>())
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || method.GetCustomAttribute<PunRPC>() == null)
                continue;
            found = true;
            method.Invoke(component, parameters);
        }
        if (!found)
            Debug.LogError("PhotonView " + viewID + ": no [PunRPC] method named " + methodName);
    }
}

public static class PhotonNetwork
{
    public static bool isMasterClient = true;

    public static void Destroy(GameObject targetGo)
    {
        UnityEngine.Object.Destroy(targetGo);
    }
}

/// <summary>Carries the values a view's owner writes to the clients that read them, in order.</summary>
public class PhotonStream
{
    readonly List<object> data;
    int readIndex;

    public PhotonStream(bool write, object[] incomingData)
    {
        isWriting = write;
        data = new List<object>(incomingData ?? new object[0]);
    }

    public bool isWriting { get; private set; }

    public void SendNext(object obj) { data.Add(obj); }

    public object ReceiveNext() { return data[readIndex++]; }

    public object[] ToArray() { return data.ToArray(); }
}

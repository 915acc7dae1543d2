// Stands in for Photon PUN classic's PhotonView, PhotonTargets, the [PunRPC] mark and
// Photon.MonoBehaviour: an RPC whose targets include this client runs its [PunRPC] method here at
// once (by reflection, on every script of the view's object); Others reach nobody, as no other
// client can be reached.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public enum PhotonTargets
{
    All,
    Others
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (!PhotonNetwork.inRoom)
        {
            Debug.Log("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
            return;
        }
        if (target == PhotonTargets.Others)
        {
            return;
        }
        bool found = false;
        foreach (UnityEngine.MonoBehaviour script in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
        {
            foreach (MethodInfo method in script.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (method.Name != methodName || !method.IsDefined(typeof(PunRPC), true) || method.GetParameters().Length != parameters.Length)
                {
                    continue;
                }
                found = true;
                try
                {
                    method.Invoke(script, parameters);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
        if (!found)
        {
            Debug.Log("PhotonView of " + name + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute taking " + parameters.Length + " argument(s).");
        }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        // The PhotonView of this object; one is added if the scene gave it none.
        public PhotonView photonView
        {
            get
            {
                PhotonView view = GetComponent<PhotonView>();
                return view != null ? view : gameObject.AddComponent<PhotonView>();
            }
        }
    }
}

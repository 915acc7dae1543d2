// Stands in for Photon PUN classic's GameObjectExtensions: GetActive, whether an object is active
// in the scene.
using UnityEngine;

public static class GameObjectExtensions
{
    public static bool GetActive(this GameObject target)
    {
        return target.activeInHierarchy;
    }
}

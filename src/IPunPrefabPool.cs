using UnityEngine;


/// <summary>
/// Defines methods to implement a custom object pool for PUN.
/// Set a pool via PhotonNetwork.PrefabPool.
/// </summary>
/// <see cref="PhotonNetwork.PrefabPool"/>
public interface IPunPrefabPool
{
    /// <summary>
    /// Returns the object for prefabId, placed at the given position and rotation.
    /// </summary>
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

    /// <summary>PUN uses Destroy(GameObject) to clean up non-pooled objects. If you implement a pool, handle it's objects differently in this method.</summary>
    void Destroy(GameObject gameObject);
}

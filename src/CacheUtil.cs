using UnityEngine;

/// <summary>
/// Releases cached game objects.
/// </summary>
public class CacheUtil
{
    public void DelGameObject(string name, GameObject go)
    {
        Object.Destroy(go);
    }
}

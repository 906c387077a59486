using UnityEngine;

/// <summary>
/// A component of the Game object that no script here calls yet.
/// </summary>
public class ObjectPool : MonoBehaviour
{
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The loading screen; Game releases the objects it lists before a scene change.
/// </summary>
public class UILoading : MonoBehaviour
{
    public static List<GameObject> LoadGameObject = new List<GameObject>();
}

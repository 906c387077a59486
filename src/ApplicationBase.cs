using System;
using UnityEngine;

/// <summary>
/// The application's singleton, which registers and sends events through MVC.
/// </summary>
public abstract class ApplicationBase<T> : Singleton<T> where T : MonoBehaviour
{
    protected void RegisterController(string eventName, Type controllerType)
    {
        MVC.RegisterController(eventName, controllerType);
    }

    protected void SendEvent(string eventName, object data)
    {
        MVC.SendEvent(eventName, data);
    }
}

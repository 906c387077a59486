using System;
using System.Collections.Generic;

/// <summary>
/// Maps each event to the controller that handles it; an event nobody registered does nothing.
/// </summary>
public static class MVC
{
    static Dictionary<string, Type> CommandMap = new Dictionary<string, Type>();

    public static void RegisterController(string eventName, Type controllerType)
    {
        CommandMap[eventName] = controllerType;
    }

    /// <summary>
    /// Creates a new controller for the event and hands it the data.
    /// </summary>
    public static void SendEvent(string eventName, object data)
    {
        Type controllerType;
        if (CommandMap.TryGetValue(eventName, out controllerType))
        {
            Controller controller = (Controller)Activator.CreateInstance(controllerType);
            controller.Execute(data);
        }
    }
}

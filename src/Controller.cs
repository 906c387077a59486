/// <summary>
/// Handles one event sent through MVC.
/// </summary>
public abstract class Controller
{
    public abstract void Execute(object data);
}

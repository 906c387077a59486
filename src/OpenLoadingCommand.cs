using UnityEngine.SceneManagement;

/// <summary>
/// E_OpenLoading: loads the scene, alone or beside the loaded ones.
/// </summary>
public class OpenLoadingCommand : Controller
{
    public override void Execute(object data)
    {
        SceneArgs args = (SceneArgs)data;
        SceneManager.LoadSceneAsync(args.SceneIndex, args.load);
    }
}

public class SceneArgs
{
    public int SceneIndex;
    public LoadSceneMode load;
}

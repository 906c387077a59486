/// <summary>
/// E_StartUp: joins Game to its components, loads the static data and the save, and registers the
/// commands; isLoadOk is set last.
/// </summary>
public class StartUpCommand : Controller
{
    public override void Execute(object data)
    {
        Game game = Singleton<Game>.Instance;
        game.ObjectPool = game.GetComponent<ObjectPool>();
        game.Sound = game.GetComponent<Sound>();
        game.StaticData = game.GetComponent<StaticData>();
        game.Atlas = game.GetComponent<Atlas>();
        game.Create = game.GetComponent<Create>();
        game.ResourcesTime = game.GetComponent<ResourcesTime>();
        game.cacheUtil = new CacheUtil();
        game.StaticData.LoadData();
        game.Create.OpenDB();
        MVC.RegisterController("E_ReduceResource", typeof(ReduceResourceCommand));
        MVC.RegisterController("E_OpenLoading", typeof(OpenLoadingCommand));
        game.isLoadOk = true;
    }
}

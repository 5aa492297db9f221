using WFrame;

/// <summary>
/// Page manager of the home screen: the view starts once the loading screen is gone, and the end
/// of the view loads the map.
/// </summary>
public class HomeManager : GamePageManager
{
    public static HomeManager Instance;

    public HomeViewController viewController;

    void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
    }

    protected override void OnLoadingRemoved()
    {
        viewController.OnEnter();
    }

    public void OnSceneEnd()
    {
        Loading.Create("SceneMap", 0);
    }
}

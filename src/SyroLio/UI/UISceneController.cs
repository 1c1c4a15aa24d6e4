namespace SyroLio.UI
{
    /// <summary>The controller of a scene; its [UISceneName] names the scene that UIManager loads.</summary>
    public abstract class UISceneController : UIController
    {
    }
}

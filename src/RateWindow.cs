using RateUI;

/// <summary>
/// Asks the player to rate the game; its close button is its only control.
/// </summary>
public class RateWindow : PopupWindow<RateMainNode>
{
    private BaseUISource _uiSource;

    public RateWindow()
    {
        _uiSource = new BaseUISource(true, new string[] { "RateUI" });
        AddUISource(_uiSource);
        PackageName = "RateUI";
        ResourceName = "RateMainNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }
}

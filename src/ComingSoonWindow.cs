/*
 * Displays a coming-soon popup from the ComingSoonUI package whose only wired button, doubleBtn,
 * simply closes it; Dispose releases the package before the base teardown.
 */
using FairyGUI;

public class ComingSoonWindow : PopupWindow<ComingSoonUI.ComingSoonMainNode>
{
    private BaseUISource _uiSource;

    public ComingSoonWindow()
    {
        _uiSource = new BaseUISource(true, new string[] { "ComingSoonUI" });
        AddUISource(_uiSource);
        PackageName = "ComingSoonUI";
        ResourceName = "ComingSoonMainNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        mainNode.adapterNode.mainNode.doubleBtn.onClick.Add(CloseBtnEvent);
    }
}

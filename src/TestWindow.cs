/*
 * Minimal popup that loads the "TestUI" package, shows its TestNode, and removes the package again
 * on Dispose.
 */
using UnityEngine;
using TestUI;

public class TestWindow : PopupWindow<TestNode>
{
  private BaseUISource _uiSource;
  public TestWindow()
  {
    _uiSource = new BaseUISource(true, new string[] { "TestUI" });
    AddUISource(_uiSource);
    PackageName = "TestUI";
    ResourceName = "TestNode";
  }

  public override void Dispose()
  {
    _uiSource.RemovePackage();
    base.Dispose();
  }

  protected override void OnInit()
  {
    base.OnInit();
  }
}

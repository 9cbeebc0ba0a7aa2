using System;
using System.Collections.Generic;
using EducationUI;
using FairyGUI;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class GuideTests
{
    readonly ITestOutputHelper o;
    public GuideTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Probe()
    {
        GameRun.Boot();
        GameRun.Seconds(1);
        var g = DataHandler<GuideDataHandler>.Instance;
        o.WriteLine($"guiding {g.IsGuiding} cur {g.CurrentGuideData?.GuideConfig.Id} list {g.GuideDataList.Count} ctl {Global.Instance.controlType}");
        g.EndGuideData();
        GameRun.Seconds(1);
        o.WriteLine($"guiding {g.IsGuiding} cur {g.CurrentGuideData?.GuideConfig.Id} list {g.GuideDataList.Count} ctl {Global.Instance.controlType} complete1 {g.GetGuideComplete(1)}");
        var m = EducationNode.Instance.mainData;
        o.WriteLine($"gold {m.getTotalGold} humanOutputCost {m.humanData.outputCost} d0 {m.disasterDatas[0].outputData.cost} lvl {m.userData.userLevel}");
        m.addGold(m.humanData.outputCost, false, true);
        GameRun.Seconds(2);
        o.WriteLine($"guiding {g.IsGuiding} cur {g.CurrentGuideData?.GuideConfig.Id} step {g.CurrentGuideData?.GuideCurrentStep?.Config.InstanceName} tab {EducationNode.Instance.bottonNode.currentMenuIndex}");
        var node = EducationNode.Instance;
        SingletonData<PopupManager>.Instance.ReloadEducationScene("main");
        int frames = 0;
        bool ok = GameRun.Until(() => { frames++; return EducationNode.Instance != null && EducationNode.Instance != node && SingletonData<PopupManager>.Instance.GetTopWindow() == null; }, 30);
        o.WriteLine($"reloaded {ok} frames {frames} guiding {g.IsGuiding} cur {g.CurrentGuideData?.GuideConfig.Id} ctl {Global.Instance.controlType}");
        GameRun.Seconds(2);
        o.WriteLine($"guiding {g.IsGuiding} cur {g.CurrentGuideData?.GuideConfig.Id} step {g.CurrentGuideData?.GuideCurrentStep?.Config.InstanceName}");
    }
}

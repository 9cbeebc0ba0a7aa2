using System;
using EducationUI;
using FairyGUI;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class CorePlayTests
{
    readonly ITestOutputHelper o;
    public CorePlayTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Probe()
    {
        GameRun.Boot();
        DataHandler<GuideDataHandler>.Instance.TestCompleteAllGuide();
        GameRun.Seconds(2);
        o.WriteLine($"guiding {DataHandler<GuideDataHandler>.Instance.IsGuiding} layer {Global.Instance.GuideLayer.visible}");
        var units = EducationNode.Instance.unitMgr;
        foreach (House h in units.houses)
            o.WriteLine($"house {h.houseData.id} status {h.houseData.status} box {h.contactBox} node {h.node.xy} {h.node.size}");
        foreach (Disaster d in units.disasters)
            o.WriteLine($"disaster {d.disasterData.id} xy {d.node.xy} size {d.node.size} box {d.contactBox} outside {d.outsideSpace} speed {d.moveSpeedVector}");
        int n = 0;
        foreach (Human h in units.humen) { if (n++ < 5) o.WriteLine($"human xy {h.node.xy} box {h.contactBox} enable {h.enable}"); }
        o.WriteLine($"humans {units.humen.Length} active {units.activeHumanCount} guide1 {DataHandler<GuideDataHandler>.Instance.IsGuide1} gold {EducationNode.Instance.mainData.getRealGold}");
        GameRun.Seconds(20);
        foreach (Disaster d in units.disasters)
            o.WriteLine($"disaster {d.disasterData.id} xy {d.node.xy} size {d.node.size} box {d.contactBox} outside {d.outsideSpace}");
        o.WriteLine($"humans {units.humen.Length} active {units.activeHumanCount} gold {EducationNode.Instance.mainData.getRealGold}");
        o.WriteLine("hit " + Stage.inst.HitTest(290, 550)?.name + " parent " + Stage.inst.HitTest(290, 550)?.parent?.name);
        int a = units.activeHumanCount;
        GameHost.Click("EducationAdapterNode/mainNode/worldNode", 290, 550);
        o.WriteLine($"after click active {units.activeHumanCount} was {a}");
        GameRun.Seconds(1);
        o.WriteLine($"guide1 {DataHandler<GuideDataHandler>.Instance.IsGuide1}");
        foreach (Disaster d in units.disasters)
            o.WriteLine($"disaster {d.disasterData.id} xy {d.node.xy} size {d.node.size} box {d.contactBox} guiding {d.isGuiding}");
        var c = d0(units).node.LocalToGlobal(d0(units).node.size/2);
        o.WriteLine("dhit " + Stage.inst.HitTest(c.x, c.y)?.name);
        Stage.inst.TouchBegin(c.x, c.y); Stage.inst.TouchEnd(c.x, c.y);
        GameRun.Seconds(5);
        o.WriteLine($"guide1 {DataHandler<GuideDataHandler>.Instance.IsGuide1} guiding {DataHandler<GuideDataHandler>.Instance.IsGuiding} gold {EducationNode.Instance.mainData.getRealGold}");
        GameRun.Seconds(20);
        o.WriteLine($"humans {units.humen.Length} active {units.activeHumanCount} gold {EducationNode.Instance.mainData.getRealGold}");
    }
    static Disaster d0(UnitManager u) { return (Disaster)u.disasters[0]; }
}

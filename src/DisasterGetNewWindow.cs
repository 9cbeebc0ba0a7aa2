/*
 * Announces a newly gained disaster unit with a card that flies out from a menu cell, shows the
 * disaster's name, icon and output multiplier, then flies back after a click. On that click the
 * disaster is placed in the middle of the world. Callers fill the static menuNode, disasterData
 * and disasterOutputAddition before constructing the window, and the constructor copies
 * disasterData. Animation hooks reveal a spine effect and switch the card's status partway
 * through.
 */
using EducationUI;
using FairyGUI;
using Spine.Unity;
using UnityEngine;

// 事件获得新成员
public class DisasterGetNewWindow : PopupWindow<DisasterGetNewMainNode>
{
    public static MenuCellNode menuNode;
    public static DisasterData disasterData;
    public static float disasterOutputAddition;

    private DisasterData _disasterData;
    private MenuNewGetNode node;
    private SkeletonAnimation _sa;

    public DisasterGetNewWindow()
    {
        PackageName = "EducationUI";
        ResourceName = "DisasterGetNewMainNode";
        CanAppQuit = false;
        _disasterData = disasterData;
    }

    public override void Dispose()
    {
        // Resets the shared statics, the multiplier to 1, so the next window starts from a cleared
        // state.
        disasterOutputAddition = 1;
        menuNode = null;
        disasterData = null;
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        node = mainNode.adapterNode.node;
        node.levelLabel.text = string.Format(Common.LocalizedStringForKey("Count:{0}", true), "+1");
        node.descLabel.text = Common.LocalizedStringForKey("杀人收益提升", true) + "x" + _disasterData.getNextOutputAddition();
        node.nameLabel.text = Common.LocalizedStringForKey(_disasterData.objectConfig.Title, true);
        string icon = string.Format("ui://EducationUI/EventCountIcon{0}", _disasterData.id);
        node.iconNode.url = icon;
        node.newGetLabel.text = Common.LocalizedStringForKey("杀人收益提升", true);
        // Rounded up for display, so 1.2 shows as X2 and 3.0 as X3.
        int increase = Mathf.CeilToInt(disasterOutputAddition);
        node.newGetLabel1.text = string.Format("X{0}", increase);
        node.newGetLabel2.text = Common.LocalizedStringForKey("已解锁", true);

        _sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_734", 1, node.saNode, false);
        node.saNode.visible = false;
        node.status.selectedIndex = 0;

        mainNode.adapterNode.ani.SetHook("startChangeEvent", startChangeEvent);
        mainNode.adapterNode.ani.SetHook("changeEvent", changeEvent);
        // Clicks stay blocked until aniEnd, after the opening flight finishes.
        node.touchable = false;
        node.onClick.Add(nodeEvent);
    }

    private void startChangeEvent()
    {
        node.saNode.visible = true;
        _sa.setAnimation("ui1", false, 0, 0f);
    }

    private void changeEvent()
    {
        node.status.selectedIndex = 1;
        node.newGetLabel2.text = Common.LocalizedStringForKey("点击确定", true);
    }

    /// <summary>
    /// Skips the base show animation and goes straight to OnShown, which plays the adapter's own
    /// flight animation instead.
    /// </summary>
    protected override void DoShowAnimation()
    {
        OnShown();
    }

    protected override void OnShown()
    {
        base.OnShown();
        // Converts the menu cell's position to root coordinates and then into adapterNode space,
        // so the card starts exactly over the cell.
        Vector2 nodePosition = menuNode.TransformPoint(menuNode.node.xy, GRoot.inst);
        Vector2 localPosition = GRoot.inst.TransformPoint(nodePosition, mainNode.adapterNode);
        node.xy = localPosition;
        mainNode.adapterNode.ani.SetValue("startXY", localPosition.x, localPosition.y);
        mainNode.adapterNode.ani.Play(delegate { aniEnd(); });
    }

    private void aniEnd()
    {
        node.touchable = true;
        // Recomputed rather than reused, so the hide animation targets the cell's position at this
        // moment.
        Vector2 nodePosition = menuNode.TransformPoint(menuNode.node.xy, GRoot.inst);
        Vector2 localPosition = GRoot.inst.TransformPoint(nodePosition, mainNode.adapterNode);
        mainNode.adapterNode.hideAni.SetValue("endXY", localPosition.x, localPosition.y);
    }

    private void nodeEvent()
    {
        // Blocked again so a second click during the hide animation places no second unit.
        node.touchable = false;
        // Reads the static disasterData, which Dispose clears, so this relies on the click coming
        // before disposal; size * 0.5 is the world's centre.
        educationNode.unitMgr.createDisasterByPosition(disasterData, educationNode.worldNode.size * 0.5f);
        mainNode.adapterNode.hideAni.Play(delegate { CloseBtnEvent(); });
    }
}

/*
 * Runs a pooled human unit whose node class depends on the current event id, from 0 to 3. The
 * node's position event marks the contact box dirty, and a HumanNodeObject holds the contact box
 * and gender. pause hides the human, pushes it onto unitMgr.humanStack and decrements
 * activeHumanCount. resume reloads data, position and gender from new parameters and restarts the
 * locus skill. Contact callbacks with buoys and space go straight to skillManager.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using Spine;
using Spine.Unity;
using Google.Protobuf.Collections;
using EducationUI;

public class Human : Unit
{
    public HumanData humanData
    {
        get;
        private set;
    }
    public HumanNodeObject nodeObject
    {
        get;
        private set;
    }
    public IHumanNode iHumanNode
    {
        get;
        private set;
    }
    public bool enable
    {
        get;
        private set;
    }
    public static int MaxStayCount = 300;
    public static int MaxProduceCount = 1000;
    
    public override Rect getContactBox
    {
        get
        {
            return nodeObject.contactBox;
        }
    }
    protected override void prepareCreate()
    {
        base.prepareCreate();
        
        humanData = (HumanData)_config["data"];
    }
    protected override void createNode()
    {
        base.createNode();

        // Only ids 0 to 3 assign node, and node is used immediately afterwards, so the current
        // event id must be one of these.
        if (mainData.currentEventData.id == 0)
        {
            var node0 = HumanNode0.CreateInstance();
            mainNode.worldNode.humanNode.AddChild(node0);
            node = node0;
        }
        else if (mainData.currentEventData.id == 1)
        {
            var node1 = HumanNode1.CreateInstance();
            mainNode.worldNode.humanNode.AddChild(node1);
            node = node1;
        }
        else if (mainData.currentEventData.id == 2)
        {
            var node2 = HumanNode2.CreateInstance();
            mainNode.worldNode.humanNode.AddChild(node2);
            node = node2;
        }
        else if (mainData.currentEventData.id == 3)
        {
            var node3 = HumanNode3.CreateInstance();
            mainNode.worldNode.humanNode.AddChild(node3);
            node = node3;
        }
        nodeExist = true;
        node.xy = _config["pos"].toVector2(new Vector2());

        // The node must implement IHumanNode. The position handler is removed again in deleteNode
        // before the node is disposed.
        iHumanNode = (IHumanNode)node;
        iHumanNode.positionChangedEvent += HumanNode_PositionChangedEvent;

        nodeObject = new HumanNodeObject();
        nodeObject.startWithUnit(this);
        // Gender is applied after startWithUnit and defaults to 0 (Gender.Female) when "gender" is
        // missing.
        nodeObject.gender = DictionaryConvert.intValue(_config, "gender", 0);
    }
    protected override void createExtraParts()
    {
        base.createExtraParts();

        // The config must contain "locus", whose dictionary goes to the locus skill as its
        // parameters.
        triggerSkillInterval("HumanLocus", "Locus", false, _config["locus"].toDictionary());
        enable = true;

        // Called directly so the contact box is flagged dirty for the starting position.
        HumanNode_PositionChangedEvent();
    }
    protected override void deleteExtraParts()
    {
        base.deleteExtraParts();
    }
    protected override void deleteNode()
    {
        nodeObject.stop();
        nodeObject = null;
        iHumanNode.positionChangedEvent -= HumanNode_PositionChangedEvent;
        iHumanNode = null;
        node.parent.RemoveChild(node, true);
        node = null;

        base.deleteNode();
    }

    public override void update(float dt)
    {
        // A paused human skips all base update work.
        if (enable == false)
        {
            return;
        }
        base.update(dt);
    }

    public void pause()
    {
        enable = false;
        node.visible = false;
        unitMgr.humanStack.Push(this);
        // activeHumanCount falls by one for each pause call.
        unitMgr.activeHumanCount--;
    }
    public void resume(Dictionary<string, object> parameters)
    {
        enable = true;
        node.visible = true;

        // The config is replaced wholesale, so the new parameters need "data", "pos" and "locus".
        // A missing "gender" resets it to 0.
        _config = parameters;
        humanData = (HumanData)_config["data"];
        node.xy = _config["pos"].toVector2(new Vector2());

        nodeObject.gender = DictionaryConvert.intValue(_config, "gender", 0);

        // Restarts the same locus skill as createExtraParts, this time passing true.
        triggerSkillInterval("HumanLocus", "Locus", true, _config["locus"].toDictionary());
    }

    private void HumanNode_PositionChangedEvent()
    {
        _contactBoxDirty = true;
    }

    public virtual void beginContactWithBuoy(Contact contact)
    {
        skillManager.beginContactWithBuoy(contact);
    }
    public virtual void endContactWithBuoy(Contact contact)
    {
        skillManager.endContactWithBuoy(contact);

    }

    public virtual void beginContactWithSpace(Contact contact)
    {
        skillManager.beginContactWithSpace(contact);
    }
    public virtual void endContactWithSpace(Contact contact)
    {
        skillManager.endContactWithSpace(contact);
    }
}

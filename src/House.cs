/*
 * Runs a house unit built around an existing GComponent supplied in config "node" rather than one
 * it creates. A HouseNodeObject provides the contact box, and createExtraParts starts the locus
 * and produce skills. deleteNode stops the node object and drops the reference without detaching
 * the node from its parent.
 */
using UnityEngine;
using FairyGUI;
using EducationUI;

public class House : Unit
{
    public HouseData houseData
    {
        get;
        private set;
    }
    public HouseNodeObject nodeObject
    {
        get;
        private set;
    }
    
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

        houseData = (HouseData)_config["data"];
    }
    protected override void createNode()
    {
        base.createNode();

        node = (GComponent)_config["node"];

        nodeObject = new HouseNodeObject();
        nodeObject.startWithUnit(this);
    }
    protected override void createExtraParts()
    {
        base.createExtraParts();

        triggerSkillInterval("HouseLocus", "Locus", false);
        triggerSkillInterval("HouseProduce", "Display", false);

        // Marks the contact box for refresh once the house is set up.
        _contactBoxDirty = true;
    }
    protected override void deleteExtraParts()
    {
        base.deleteExtraParts();
    }
    protected override void deleteNode()
    {
        nodeObject.stop();
        nodeObject = null;

        node = null;

        base.deleteNode();
    }

    public override Vector2 center
    {
        get
        {
            // Center is the top-left position plus half the size, so xy (10,20) and size (100,40)
            // give (60,40).
            return node.xy + node.size * 0.5f;
        }
    }
}

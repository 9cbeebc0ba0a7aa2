/*
 * Runs a collectible coin that sits in the world at the config "pos" and carries an amount read
 * from "coin". Coins are pooled. pause hides the node and pushes the coin onto unitMgr.coinStack,
 * and resume reloads position and amount from a new parameter dictionary on the same node. While a
 * coin is disabled, update skips the base logic entirely. Every placement marks the contact box
 * dirty.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using EducationUI;

public class Coin : Unit
{
    public bool enable
    {
        get;
        private set;
    }
    
    public int coinCount
    {
        get;
        private set;
    }
    protected override void prepareCreate()
    {
        base.prepareCreate();

        // A missing "coin" key gives an amount of 0.
        coinCount = DictionaryConvert.intValue(_config, "coin", 0);
    }
    protected override void createNode()
    {
        base.createNode();

        node = EducationUI.CoinNode.CreateInstance();
        mainNode.worldNode.AddChild(node);
        nodeExist = true;
        node.xy = _config["pos"].toVector2(new Vector2());
        // The contact area is 80% of the node, so a 100x50 node gets an 80x40 contact size.
        contactSize = node.size * 0.8f;
    }
    protected override void createExtraParts()
    {
        base.createExtraParts();

        // resume starts the same locus skill again, passing true instead of false.
        triggerSkillInterval("CoinLocus", "Locus", false);
        enable = true;

        // Called after createNode has placed the node, so the first contact box matches the
        // starting position.
        positionChangedEvent();
    }

    protected override void deleteExtraParts()
    {
        base.deleteExtraParts();
    }
    protected override void deleteNode()
    {
        node.parent.RemoveChild(node);
        node = null;

        base.deleteNode();
    }

    public override void update(float dt)
    {
        // Paused coins do no base update work until resume sets enable back to true.
        if (enable == false)
        {
            return;
        }
        base.update(dt);
    }

    public void pause()
    {
        // The node is only hidden, not removed, so resume can reuse it after the coin is popped
        // from the stack.
        enable = false;
        node.visible = false;
        unitMgr.coinStack.Push(this);
    }
    public void resume(Dictionary<string, object> parameters)
    {
        // The whole config is replaced, so "pos" must be present in the new parameters, and a
        // missing "coin" resets the amount to 0.
        _config = parameters;
        node.xy = _config["pos"].toVector2(new Vector2());
        coinCount = DictionaryConvert.intValue(_config, "coin", 0);

        enable = true;
        node.visible = true;
        
        triggerSkillInterval("CoinLocus", "Locus", true);
        
        positionChangedEvent();
    }

    private void positionChangedEvent()
    {
        _contactBoxDirty = true;
    }
}

/*
 * Runs a disaster unit: a Spine-animated node whose velocity, touch and contact behaviour feed its
 * skillManager. For id 10 two nodes are built. The visual node goes under disasterBotNode, and a
 * separate touchNode under disasterNode takes the input; node follows touchNode while it is
 * dragged. createExtraParts starts skill state, animation and contact, places the node and starts
 * the per-disaster skill intervals. deleteExtraParts and deleteNode undo this in reverse,
 * unhooking handlers before the nodes are disposed. The effective velocity comes from a raw vector
 * scaled by multiplier objects that exist only between startSkill and stopSkill.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using Spine;
using Spine.Unity;
using Google.Protobuf.Collections;
using EducationUI;

public class Disaster : Unit
{
    public DisasterData disasterData
    {
        get;
        private set;
    }
    public DisasterNodeObject nodeObject
    {
        get;
        private set;
    }
    public IDisasterNode iDisasterNode
    {
        get;
        private set;
    }
    public SkeletonAnimation sa
    {
        get;
        private set;
    }
    /// <summary>
    /// Set only for disaster id 10; otherwise null, and node itself receives input.
    /// </summary>
    public GComponent touchNode;
    public bool animeDirty = false;

    public bool outsideSpace = false;
    public bool ignoreContactSpace = false;
    public SpaceMoveBox moveBox;
    public bool isGuiding = false;

    /// <summary>
    /// Raw, unscaled velocity; the public getter applies the multipliers.
    /// </summary>
    private Vector2 _moveSpeedVector;
    public Vector2 moveSpeedVector
    {
        get
        {
            // Outside a skill the raw vector is scaled by three multipliers: with raw (2,0) and
            // multipliers 1.5, 1 and 0.5 the result is (1.5,0). During a skill only
            // skillSpeedMulObj applies.
            if (isSkill == false)
            {
                return _moveSpeedVector * speedMulObj.result * mainData.disasterSpeedMulObj.result * disasterData.speedMulObj.result;
            }
            else
            {
                return _moveSpeedVector * skillSpeedMulObj.result;
            }
        }
        set
        {
            _moveSpeedVector = value;
        }
    }
    public float moveSpeed = 0.0f;
    public float moveSpeedRadian = 0.0f;

    public bool ignoreHomingFollow = false;
    public bool ignoreNodeScaleX = false;

    public MultiplyObjectByFloat speedMulObj
    {
        get;
        private set;
    }
    public float skillMoveSpeed = 0.0f;
    public MultiplyObjectByFloat skillSpeedMulObj
    {
        get;
        private set;
    }
    public bool isSkill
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

        // The config must hold a DisasterData under "data"; the cast throws otherwise.
        disasterData = (DisasterData)_config["data"];
    }
    protected override void createNode()
    {
        base.createNode();

        // Id 10 splits display and input across two layers; every other id uses one node under
        // disasterNode.
        if (disasterData.id == 10)
        {
            var node1 = EducationUI.DisasterNode.CreateInstance();
            mainNode.worldNode.disasterBotNode.AddChild(node1);
            this.node = node1;

            var node2 = EducationUI.DisasterNode.CreateInstance();
            mainNode.worldNode.disasterNode.AddChild(node2);
            this.touchNode = node2;
        }
        else
        {
            var node = EducationUI.DisasterNode.CreateInstance();
            mainNode.worldNode.disasterNode.AddChild(node);
            this.node = node;
        }

        if (disasterData.id == 1)
        {
            // Only disaster id 1 sets this static tips flag, copying the user's FirstOpen value.
            DisasterSkill1.Disaster1IsShowTips = DataHandler<UserBaseDataHandler>.Instance.FirstOpen;
        }

        // The node must contain a "saGraph" child. The skeleton name is built from the id, so id 3
        // loads "disaster3".
        var saGraph = node.GetChild("saGraph").asGraph;
        saGraph.visible = true;
        sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("disaster" + disasterData.id, 1.0f, saGraph);
        nodeExist = true;
        // Visibility follows EduParameter.CanShowBuoy rather than being always on.
        node.visible = EduParameter.CanShowBuoy;
        // The contact area is 75% of the node size.
        contactSize = node.size * 0.75f;

        // The node must implement IDisasterNode. Its position event keeps the contact box dirty
        // flag and touchNode in step with node.
        iDisasterNode = (IDisasterNode)node;
        iDisasterNode.positionChangedEvent += DisasterNode_PositionChangedEvent;

        nodeObject = new DisasterNodeObject();
        // isCenter is set before startWithUnit, so the node object already sees it when it starts.
        if (disasterData.id == 10 || disasterData.id == 7 || disasterData.id == 8)
        {
            nodeObject.isCenter = true;
        }
        nodeObject.startWithUnit(this);
        
        if (this.touchNode != null)
        {
            // touchNode copies node's size so both cover the same area.
            this.touchNode.size = node.size;
        }
    }
    protected override void createExtraParts()
    {
        base.createExtraParts();

        // startSkill creates the speed multiplier objects that the moveSpeedVector getter
        // dereferences, so it must run before velocity is read.
        startSkill();
        startAnime();
        startContact();

        var space = (Space)unitMgr.space;
        // startContact has just set outsideSpace to true. A given "pos" overrides that with false,
        // while a missing one places the disaster at the space's outside point.
        if (_config.ContainsKey("pos"))
        {
            node.xy = _config["pos"].toVector2(new Vector2());
            outsideSpace = false;
        }
        else
        {
            node.xy = space.getOutsideXY();
            outsideSpace = true;
        }

        triggerSkillInterval("DisasterAnime", "Display", false);
        triggerSkillInterval("DisasterLocus", "Locus", false);
        triggerSkillInterval("DisasterContact", "Display", false);
        // The skill name comes from the skill config id; id 5 gives "DisasterSkill5".
        triggerSkillInterval("DisasterSkill" + disasterData.skillConfig.id, "Display", false);

        // Called directly so touchNode and the contact box match the position set above.
        DisasterNode_PositionChangedEvent();

        registerTouch();
    }

    protected override void deleteExtraParts()
    {
        // Touch handlers are removed first, so input cannot reach a skillManager whose skill state
        // is being stopped.
        removeRegisterTouch();

        stopSkill();
        stopAnime();
        stopContact();

        base.deleteExtraParts();
    }
    protected override void deleteNode()
    {
        // The position handler is unsubscribed before the node is disposed. FairyGUI's RemoveChild
        // with true also disposes the child.
        nodeObject.stop();
        nodeObject = null;
        iDisasterNode.positionChangedEvent -= DisasterNode_PositionChangedEvent;
        iDisasterNode = null;
        sa = null;
        node.parent.RemoveChild(node, true);
        node = null;
        if (touchNode != null)
        {
            touchNode.parent.RemoveChild(touchNode, true);
            touchNode = null;
        }

        base.deleteNode();
    }
    public void DisasterNode_PositionChangedEvent()
    {
        _contactBoxDirty = true;

        if (touchNode != null)
        {
            // Keeps the input layer on top of the visual node whenever node moves.
            touchNode.xy = node.xy;
        }
    }

    public override void update(float dt)
    {
        base.update(dt);

        // After the base update, pushes the node object's computed UI position onto the node.
        iDisasterNode.UpdateUIP(nodeObject.uiXY);
    }

    public void startAnime()
    {
        animeDirty = true;
    }
    public void stopAnime()
    {
        animeDirty = false;
    }

    private void startContact()
    {
        outsideSpace = true;
        ignoreContactSpace = false;

        var space = (Space)unitMgr.space;
        // The move box is looked up by this unit's group and node size.
        moveBox = space.getMoveBox(group, node.size);
    }
    private void stopContact()
    {
        moveBox = null;
        outsideSpace = false;
        ignoreContactSpace = false;
    }

    public virtual void beginContactWithSpace(Contact contact)
    {
        skillManager.beginContactWithSpace(contact);
    }
    public virtual void endContactWithSpace(Contact contact)
    {
        skillManager.endContactWithSpace(contact);
    }
    public virtual void beginContactWithBuoy(Contact contact)
    {
        skillManager.beginContactWithBuoy(contact);
    }

    public void registerGuide()
    {
        isGuiding = true;
    }
    public void removeRegisterGuide()
    {
        isGuiding = false;
    }

    public void startSkill()
    {
        moveSpeedVector = Vector2.zero;
        moveSpeed = 0;
        ignoreHomingFollow = false;
        ignoreNodeScaleX = false;

        speedMulObj = new MultiplyObjectByFloat(1.0f, UnitCalculate.Mul);
        skillSpeedMulObj = new MultiplyObjectByFloat(1.0f, UnitCalculate.Mul);
    }
    public void stopSkill()
    {
        moveSpeedVector = Vector2.zero;
        moveSpeed = 0;
        ignoreHomingFollow = false;
        ignoreNodeScaleX = false;

        speedMulObj = null;
        skillSpeedMulObj = null;
    }

    /// <summary>
    /// Switches the velocity getter to skill scaling and tags animations with "Skill". Callers can
    /// pass false to leave animeDirty unset.
    /// </summary>
    public void registerSkill(bool animeDirty = true)
    {
        nodeObject.extraAniString = "Skill";
        isSkill = true;
        this.animeDirty = animeDirty;
    }
    public void removeRegisterSkill(bool animeDirty = true)
    {
        nodeObject.extraAniString = string.Empty;
        isSkill = false;
        this.animeDirty = animeDirty;
    }

    public void updateVelocity(float radian)
    {
        // Base speed is skillMoveSpeed during a skill, otherwise the data speed. It is then scaled
        // by DisasterSpeedCF, so speed 2 with a factor of 1.5 gives moveSpeed 3.
        var moveSpeed = (isSkill) ? skillMoveSpeed : disasterData.speed;
        this.moveSpeed = (float)(moveSpeed * EduParameter.DisasterSpeedCF);
        moveSpeedVector = this.moveSpeed * FloatConvert.toV2(radian);
        moveSpeedRadian = radian;

        if (ignoreNodeScaleX == false)
        {
            // Faces the sprite by mirroring: a positive x velocity gives scaleX -1, anything else
            // +1.
            node.scaleX = (moveSpeedVector.x > 0.0f) ? -1 : +1;
        }
    }

    /// <summary>
    /// Input handlers go on touchNode when it exists, otherwise on node.
    /// </summary>
    private void registerTouch()
    {
        if (this.touchNode != null)
        {
            this.touchNode.draggable = true;
            this.touchNode.onDragStart.Add(onDragStart);
            this.touchNode.onDragMove.Add(onDragMove);
            this.touchNode.onDragEnd.Add(onDragEnd);
            this.touchNode.onClick.Add(onTouchClick);
        }
        else
        {
            node.draggable = true;
            node.onDragStart.Add(onDragStart);
            node.onDragMove.Add(onDragMove);
            node.onDragEnd.Add(onDragEnd);
            node.onClick.Add(onTouchClick);
        }
    }
    private void removeRegisterTouch()
    {
        // Handlers are removed from both node and touchNode, whichever one received them.
        node.onDragStart.Remove(onDragStart);
        node.onDragMove.Remove(onDragMove);
        node.onDragEnd.Remove(onDragEnd);
        node.onClick.Remove(onTouchClick);
        if (this.touchNode != null)
        {
            this.touchNode.onDragStart.Remove(onDragStart);
            this.touchNode.onDragMove.Remove(onDragMove);
            this.touchNode.onDragEnd.Remove(onDragEnd);
            this.touchNode.onClick.Remove(onTouchClick);
        }
    }

    public bool dragging = false;
    /// <summary>
    /// With touchNode, the user drags touchNode, and node is snapped to it on start, move and end.
    /// </summary>
    private void onDragStart(EventContext eventContext)
    {
        dragging = true;
        if (this.touchNode != null)
        {
            node.xy = this.touchNode.xy;
        }
    }
    private void onDragMove(EventContext eventContext)
    {
        if (this.touchNode != null)
        {
            node.xy = this.touchNode.xy;
        }
    }
    private void onDragEnd(EventContext eventContext)
    {
        dragging = false;
        if (this.touchNode != null)
        {
            node.xy = this.touchNode.xy;
        }
        // skillManager is told only after node has taken touchNode's final position.
        skillManager.dragEnd();
    }

    private void onTouchClick(EventContext eventContext)
    {
        onClick();
    }
    private void onClick()
    {
        // A click notifies the skill manager, plays the touch effect and posts the guide
        // notification, in that order.
        skillManager.onClick();
        nodeObject.playTouchEffect(true, true);
        GuideDataHandler.PostNotification("TouchDisasterNotification");
    }
    private void onDoubleClick()
    {
        // Same sequence as onClick, but routes to the skill manager's double-click handler.
        skillManager.onDoubleClick();
        nodeObject.playTouchEffect(true, true);
        GuideDataHandler.PostNotification("TouchDisasterNotification");
    }
    public void guideToDoubleClick()
    {
        onClick();
    }
}

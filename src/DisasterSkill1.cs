/*
 * Runs a dash skill for one disaster. Triggering from None plays the appear animation with skill
 * speed 0. Stay then runs for the configured duration at full skill speed, with homing off and the
 * heading aimed at the nearest unlocked house's hole. Over unregisters the skill and falls
 * straight back to None. The static fields are shared by every instance and decide, across all of
 * them, whether a tap tip is shown above the disaster after each skill.
 */
using System.Collections.Generic;
using UnityEngine;
using EducationUI;

public class DisasterSkill1 : DisasterSkill
{
    public static bool Disaster1IsShowTips;  //是否展示第一次技能的Tips提示
    public static bool Disaster1EndShowTips = false;
    /// <summary>
    /// Counts skill starts from None across all instances; tips stop once it passes 10.
    /// </summary>
    public static int Disaster1TouchCount = 0;

    private float _currentDelay;
    private float _delay;

    private TapTipsNode _tipsNode;
    private DisasterSkill1Status _status;
    private DisasterSkill1Status status
    {
        get
        {
            return _status;
        }
        set
        {
            // Reassigning the current status is ignored, so the timer and animations are not
            // restarted.
            if (_status == value)
            {
                return;
            }
            _status = value;
            _currentDelay = 0;
            if (_status == DisasterSkill1Status.None)
            {
                stopMoveRate();
                disasterNodeObject.playHoldAni();
            }
            else if (_status == DisasterSkill1Status.Prepare)
            {
                disaster.skillSpeedMulObj.set("skill", 0);
                disaster.registerSkill(false);

                _delay = disasterNodeObject.playAppearAni();
            }
            else if (_status == DisasterSkill1Status.Stay)
            {
                //skillAni
                _delay = skillDelay;
                disaster.skillSpeedMulObj.set("skill", 1);
                startMoveRate();
                disasterNodeObject.playHoldAni();
                disaster.DisasterNode_PositionChangedEvent();
                disaster.ignoreHomingFollow = true;
                aimAtNearestHouse(float.MaxValue, default, null);
                // Keeps the closest house in Unlock status; a house at equal distance replaces the
                // earlier one. With no unlocked house, the heading set by startMoveRate stays.
                void aimAtNearestHouse(float minDistance, Vector2 point, House target)
                {
                    var p = disasterNode.xy;
                    foreach (House value in unitMgr.houses)
                    {
                        if (value.houseData.status == HouseStatus.Unlock)
                        {
                            var distance = Vector2.Distance(p, value.node.xy);
                            if (minDistance < distance)
                            {
                                continue;
                            }
                            minDistance = distance;
                            target = value;
                        }
                    }

                    if (target != null)
                    {
                        var houseNode = (HouseNode)target.node;
                        var hh = houseNode.holeNode;
                        // Houses whose produce angle is Top are aimed at through topHoleNode
                        // instead of holeNode.
                        if (target.houseData.config.produce.angle.direct == Lowercase.Top)
                        {
                            hh = houseNode.topHoleNode;
                        }
                        // The hole position is converted into the space of the disaster node's
                        // parent so it matches p.
                        var v = hh.parent.TransformPoint(hh.xy, disasterNode.parent);
                        disaster.updateVelocity(Vector2Convert.radian(p, v, 0));
                    }
                }
            }
            else if (_status == DisasterSkill1Status.Over)
            {
                //completeSkill
                disaster.removeRegisterSkill(true);
                //holdAni
                status = DisasterSkill1Status.None;
                // By this point the None branch has already run stopMoveRate and the hold
                // animation, so update never observes Over.
                disaster.DisasterNode_PositionChangedEvent();
                disaster.ignoreHomingFollow = false;

                // Tips are refreshed only when a skill finishes.
                showTipsStatus();
            }
        }
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        status = DisasterSkill1Status.None;
    }

    public override void update(float dt)
    {
        base.update(dt);
        // Base update runs first, so an auto trigger this frame can move None to Prepare before
        // these timers are checked.
        if (_status == DisasterSkill1Status.Stay)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = DisasterSkill1Status.Over;
            }
        }
        else if (_status == DisasterSkill1Status.Prepare)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = DisasterSkill1Status.Stay;
            }
        }

        updateTipsNodeXY();
    }

    private void updateTipsNodeXY()
    {
        if (_tipsNode != null && _tipsNode.visible) {
            // Centres the tip on the disaster's x and offsets it by the disaster node's height in
            // y.
            _tipsNode.xy = new Vector2(disasterNode.x - _tipsNode.size.x / 2, disasterNode.y - disasterNode.size.y);
        }
    }

    public override void stop()
    {
        if (_tipsNode != null)
        {
            _tipsNode.parent.RemoveChild(_tipsNode, true);
            _tipsNode = null;
        }
        base.stop();
    }

    public override void triggerSkill()
    {
        // Only a trigger from None starts the skill and counts a touch; triggers while it runs are
        // ignored.
        if (status == DisasterSkill1Status.None)
        {
            status = DisasterSkill1Status.Prepare;

            Disaster1TouchCount += 1;

            if (_tipsNode != null)
            {
                _tipsNode.visible = false;
            }
        }
        base.triggerSkill();

    }

    public override void showTipsStatus()
    {
        // Once the end flag is set, tips never show again for any instance.
        if (Disaster1EndShowTips)
        {
            return;
        }
        // Example: after the 11th start the count is 11, so the else branch clears
        // Disaster1IsShowTips and sets the end flag. A nonzero buffStatus index only hides the tip
        // for now, without ending tips.
        if (Disaster1TouchCount <= 10 && Disaster1IsShowTips && disasterNode.uiNode.buffStatus.selectedIndex == 0)
        {
            if (_tipsNode == null)
            {
                _tipsNode = TapTipsNode.CreateInstance();
                mainNode.worldNode.disasterEffectNode.AddChild(_tipsNode);
            }

            _tipsNode.visible = true;
            updateTipsNodeXY();
        }
        else
        {
            if (Disaster1IsShowTips && Disaster1TouchCount > 10)
            {
                Disaster1IsShowTips = false;
            }
            if (!Disaster1IsShowTips)
            {
                Disaster1EndShowTips = true;
            }
            if (_tipsNode != null)
            {
                _tipsNode.visible = false;
            }
        }
    }

}

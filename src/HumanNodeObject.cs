/*
 * Plays a person's movie clip animations, choosing male or female clips by putting the gender
 * string in front of each state key. startWithUnit makes the node ignore touches and hooks both
 * death clips so the node hides when either finishes; stop unhooks the same clips. Clip names are
 * resolved from the gender at both points, so gender has to be set before startWithUnit and left
 * unchanged until stop.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using Spine.Unity;
using Spine;
using DG.Tweening;
using EducationUI;
using Google.Protobuf.Collections;

public class HumanNodeObject : UnitNodeObject
{
    /// <summary>
    /// Lengths in seconds keyed by gender plus state, the form getMovieClipKey yields. A state
    /// whose clip exists but has no entry here throws KeyNotFoundException when it plays.
    /// </summary>
    public static Dictionary<string, float> AnimationDurations = new Dictionary<string, float>(){
        // 正常状态（常驻）
        {"malehold",      2.033333333333333f},
        {"femalehold",    2.033333333333333f},
        // 死亡状态
        {"maledead",       1.533333333333333f},
        {"femaledead",     1.533333333333333f},
        // 跑动状态
        {"malerun",       0.433333333333333f},
        {"femalerun",     0.433333333333333f},
        // 技能死亡
        {"maleskilldead",       1.533333333333333f},
        {"femaleskilldead",     1.533333333333333f},
    };

    private string _genderString = "male";
    /// <summary>
    /// Any value other than 1 selects the female clips; before it is set, the clips are male.
    /// </summary>
    public int gender { set {_genderString = value == 1 ? "male" : "female";} }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        _node.touchable = false;

        // A missing "dead" or "skilldead" child makes getMovieClip return null and this line
        // throw, so both clips must exist for the current gender.
        getMovieClip(getMovieClipKey("dead")).onPlayEnd.Add(onDeadPlayEndEvent);
        getMovieClip(getMovieClipKey("skilldead")).onPlayEnd.Add(onDeadPlayEndEvent);
    }

    public override void stop()
    {
        getMovieClip(getMovieClipKey("dead")).onPlayEnd.Remove(onDeadPlayEndEvent);
        getMovieClip(getMovieClipKey("skilldead")).onPlayEnd.Remove(onDeadPlayEndEvent);
        base.stop();
    }

    public override string getMovieClipKey(string key)
    {
        return _genderString+key;
    }

    // 获取动画时长
    public override float getMovieClipDuration(string key)
    {
        return AnimationDurations[key];
    }

    private void onDeadPlayEndEvent()
    {
        // Hides the body once a death clip ends; nothing here shows it again.
        _node.visible = false;
    }

    public float playSkillDeadAni()
    {
        // Plays once and returns the clip length, about 1.53 seconds for either gender.
        return this.playAni("skilldead", false);
    }
}

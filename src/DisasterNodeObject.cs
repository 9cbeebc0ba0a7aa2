/*
 * Drives the Spine animation of a disaster unit, choosing clip names and lengths by the disaster's
 * id. UnitNodeObject.playAni passes a bare state such as "hold" or "appear" to getSaAnimationKey.
 * That method appends extraAniString and looks the result up in SaAnimationKeys for
 * disasterData.id. getMovieClipKey adds the same suffix, and getMovieClipDuration reads
 * AnimationDurations with a key that already has the suffix. disasterData is taken from the
 * Disaster unit in startWithUnit and released in stop, so these lookups only work between those
 * two calls.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using Spine.Unity;
using Spine;
using DG.Tweening;
using EducationUI;
using Google.Protobuf.Collections;

public class DisasterNodeObject : UnitNodeObject {
    /// <summary>
    /// Lengths in seconds of each disaster's clips, indexed first by disasterData.id and then by
    /// the suffixed state key. The state names match those in SaAnimationKeys for the same id. An
    /// id or key that is absent makes the indexer throw KeyNotFoundException. Ids 2, 4, 7 and 8
    /// have only hold and holdSkill entries.
    /// </summary>
    public static Dictionary<int, Dictionary<string, float>> AnimationDurations = new Dictionary<int, Dictionary<string, float>>() {
        {1, new Dictionary<string, float>(){
            // 正常状态（常驻）
            {"hold",            0.833333333333333f},
            // 出现技能
            {"appearSkill",     0.733333333333333f},
            // 技能状态（常驻）
            {"holdSkill",       0.566666666666666f},
        }},
        {2, new Dictionary<string, float>(){
            {"hold",            0.833333333333333f},
            {"holdSkill",       0.833333333333333f},
        }},
        {3, new Dictionary<string, float>(){
            {"hold",            1.033333333333333f},
            {"appearSkill",     0.7f},
            {"disappearSkill",  0.7f},
            {"holdSkill",       1.033333333333333f},
        }},
        {4, new Dictionary<string, float>(){
            // 正常状态（常驻）
            {"hold",      0.7f},
            // 技能状态（常驻）
            {"holdSkill", 0.7f},
        }},
        {5, new Dictionary<string, float>(){
            // 正常状态
            {"hold",        0.4f},
            // 技能状态
            {"holdSkill",   0.566666666666666f},
            // 准备状态
            {"holdPrepare", 0.133333333333333f},
            // 结束状态
            {"holdOver",    0.833333333333333f},
        }},
        {6, new Dictionary<string, float>(){
            // 正常状态
            {"hold",            2.7f},
            // 出现
            {"appearSkill",     0.7f},
            // 消失
            {"disappearSkill",  0.7f},
            // 释放技能
            {"holdSkill",       2.366666666666666f},
        }},
        {7, new Dictionary<string, float>(){
            {"hold",      1.233333333333333f},
            {"holdSkill", 1.233333333333333f},
        }},
        {8, new Dictionary<string, float>(){
            {"hold",        1.1f},
            {"holdSkill",   0.833333333333333f},
        }},
        {9, new Dictionary<string, float>(){
            {"hold",            1.366666666666666f},
            {"appearSkill",     0.7f},
            {"disappearSkill",  0.7f},
            {"holdSkill",       1.366666666666666f},
        }},
        {10, new Dictionary<string, float>(){
            // 等待
            {"hold", 1.367f},
            // 出现
            {"appearSkill",     0.4f},
            // 技能状态（常驻）
            {"holdSkill", 1.367f},
            // 消失
            {"disappearSkill",  0.5f},
        }},
        {11, new Dictionary<string, float>(){
            // 等待
            {"hold",            2f},
            // 出现
            {"appearSkill",     0.567f},
            // 消失
            {"disappearSkill",  1.167f},
            // 技能状态（常驻）
            {"holdSkill",            1f},
        }},
        {12, new Dictionary<string, float>(){
            // 等待
            {"hold",            2f},
            // 技能  释放
            {"holdPrepareSkill",     0.567f},
            // 技能结束
            {"holdOverSkill",  1.167f},
            // 技能状态（常驻）
            {"holdSkill",       1f},
        }},
    };

    /// <summary>
    /// Maps a state key (the bare state plus extraAniString) to the Spine animation name for each
    /// disaster id. For example, with id 3 and extraAniString "Skill", playAppearAni looks up
    /// "appearSkill" and plays "leiyun2-appear", while playHoldAni with an empty suffix plays
    /// "leiyun1". Id 12 has holdPrepareSkill and holdOverSkill in place of appear and disappear
    /// states, and id 2 maps hold and holdSkill to the same clip.
    /// </summary>
    public static Dictionary<int, Dictionary<string, string>> SaAnimationKeys = new Dictionary<int, Dictionary<string, string>>() {
        {1, new Dictionary<string, string>(){
            {"hold",            "mengma1"},
            {"appearSkill",     "mengma2-1"},
            {"holdSkill",       "mengma2-2"},
        }},
        {2, new Dictionary<string, string>(){
            {"hold",            "wind1"},
            {"holdSkill",       "wind1"},
        }},
        {3, new Dictionary<string, string>(){
            {"hold",            "leiyun1"},
            {"appearSkill",     "leiyun2-appear"},
            {"disappearSkill",  "leiyun2-disappear"},
            {"holdSkill",       "leiyun2-hold"},
        }},
        {4, new Dictionary<string, string>(){
            {"hold",        "chariot1"},
            {"holdSkill",   "chariot2"},
        }},
        {5, new Dictionary<string, string>(){
            {"hold",            "zombie1-2"},
            {"holdSkill",       "zombie2"},
            {"holdPrepare",     "zombie1-1"},
            {"holdOver",        "zombie1-3"},
        }},
        {6, new Dictionary<string, string>(){
            {"hold",            "dragon1"},
            {"appearSkill",     "dragon2-appear"},
            {"disappearSkill",  "dragon2-disappear"},
            {"holdSkill",       "dragon2-hold"},
        }},
        {7, new Dictionary<string, string>(){
            {"hold",      "hold"},
            {"holdSkill", "skill"},
        }},
        {8, new Dictionary<string, string>(){
            {"hold",        "hold"},
            {"holdSkill",   "skill"},
        }},
        {9, new Dictionary<string, string>(){
            {"hold",            "feiting1"},
            {"appearSkill",     "feiting2-appear"},
            {"disappearSkill",  "feiting2-disappear"},
            {"holdSkill",       "feiting2-hold"},
        }},
        {10, new Dictionary<string, string>(){
            // 正常状态（常驻）
            {"hold", "blackhole1"},
            // 出现技能
            {"appearSkill",     "blackhole2-1"},
            // 技能状态（常驻）
            {"holdSkill", "blackhole2-2"},
            // 消失
            {"disappearSkill", "blackhole2-3"},
        }},
        {11, new Dictionary<string, string>(){
            {"hold",            "apaqi1"},
            {"appearSkill",     "apaqi2-1"},
            {"disappearSkill",  "apaqi2-3"},
            {"holdSkill",       "apaqi2-2"},
        }},
        {12, new Dictionary<string, string>(){
            {"hold",            "gesila1"},
            {"holdPrepareSkill",     "gesila2-1"},
            {"holdSkill",  "gesila2-2"},
            {"holdOverSkill",       "gesila2-3"},
        }},
    };

    /// <summary>
    /// Set from the unit in startWithUnit and nulled in stop; its id selects the rows of both
    /// tables.
    /// </summary>
    public DisasterData disasterData;
    /// <summary>
    /// Suffix appended to every state key. Empty selects the normal states, and "Skill" selects the
    /// skill variants, as far as the tables list them for this id.
    /// </summary>
    public string extraAniString;

    /// <summary>
    /// Reporting Sa makes the base class read positions from Spine bones and play clips through
    /// getSaAnimationKey.
    /// </summary>
    public override UnitNodeObjectType type => UnitNodeObjectType.Sa;

    public override string[] shootBoneStrings
    {
        get {
            // Candidate bone names for shooting points. The base startWithNode keeps only those
            // found in the skeleton, and getShootP wraps its index over them. A new array is built
            // on each read.
            return new string[7]
            {
                "shoot",
                "shoot1",
                "shoot2",
                "shoot3",
                "shoot4",
                "shoot5",
                "shoot6",
            };
        }
    }

    public override void startWithUnit(Unit unit)
    {
        // Base setup runs first so the node and bones are bound before the disaster state is read.
        base.startWithUnit(unit);

        // The cast requires the unit to be a Disaster; any other Unit throws InvalidCastException
        // here.
        disasterData = ((Disaster)this.unit).disasterData;
        // Reset so an object started for another unit begins in its normal, non-skill states.
        extraAniString = string.Empty;
    }

    public override void stop()
    {
        // Released before the base clears the unit; after this, the key and duration lookups can
        // no longer be used.
        disasterData = null;
        base.stop();
    }

    public override string getMovieClipKey(string key)
    {
        // Writes to the Unity log on every call.
        Debug.Log("getMovieClipKey:"+key+extraAniString);
        return key + extraAniString;
    }

    // 获取动画时长
    public override float getMovieClipDuration(string key)
    {
        // key is expected to already carry extraAniString, as playMovieClipAni passes the result
        // of getMovieClipKey.
        return AnimationDurations[disasterData.id][key];
    }

    public override string getSaAnimationKey(string key)
    {
        // The suffix is added here because playAni passes the bare state; for example, id 5 with
        // "holdPrepare" and an empty suffix gives "zombie1-1".
        return SaAnimationKeys[disasterData.id][key + extraAniString];
    }
}

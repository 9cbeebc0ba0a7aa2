/*
 * A dialogue step whose prepare stage runs at most once per cycle. A flag set on the first
 * StepPrepare blocks repeats until StepComplete or StepEnd clears it. The file also holds string
 * constants for NPC placement and text style.
 */
using UnityEngine;
using FairyGUI;
using Spine;
using GameLib.NotificationCenter;
using EducationUI;

public class NPCDialogueStep : NPCGuideStep {
    // 是否进行准备
    private bool _doPrepare = false;

    public override void StepPrepare ()
	{
        if (this._doPrepare == false) {
            this._doPrepare = true;
            // The flag stays set even when the step is stopped, so a stopped step never re-enters
            // Prepare and its status stays where it was.
            if (_isDestroyed) {
                return;
            }
            base.StepPrepare();
        }
	}

	public override void StepComplete ()
	{
        this._doPrepare = false;
		base.StepComplete ();
	}
	
	public override void StepEnd ()
	{
        this._doPrepare = false;
		base.StepEnd ();
	}
}

/// <summary>
/// NPC指南位置
/// </summary>
public class NPCLocation
{
	public static string NPCLocationLeftUp = "leftup";
	public static string NPCPositionLeftDown = "leftdown";
	public static string NPCPositionLeftMiddle = "leftmiddle";
	public static string NPCLocationRightUp = "rightup";
	public static string NPCPositionRightDown = "rightdown";
	public static string NPCPositionRightMiddle = "rightmiddle";
}

/// <summary>
/// NPC文本样式
/// </summary>
public class NPCTextType{
	public static string NPCTextTypeNPC = "npc";
}

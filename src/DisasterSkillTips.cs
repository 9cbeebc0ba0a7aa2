/*
 * Declares a DisasterBase subtype with no members of its own.
 */
using UnityEngine;

public class DisasterSkillTips : DisasterBase
{
}

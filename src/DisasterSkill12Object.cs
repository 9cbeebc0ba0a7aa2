/*
 * Groups a Spine SkeletonAnimation, two of its bones and a collide node as one plain record.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;

public class DisasterSkill12Object
{
    public SkeletonAnimation sa;
    public Bone bone;
    public Bone root;
    public EducationUI.UnitCollideNode node;
}

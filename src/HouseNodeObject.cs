/*
 * Keeps every UnitNodeObject default, so houses use the plain movie clip path.
 */
using UnityEngine;
using FairyGUI;
using Spine.Unity;
using Spine;
using DG.Tweening;
using EducationUI;
using Google.Protobuf.Collections;

public class HouseNodeObject : UnitNodeObject
{

}

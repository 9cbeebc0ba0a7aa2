/*
 * Button whose effectGraph carries a looping Spine effect built once at construction and kept
 * hidden until shown from outside.
 */
using Spine.Unity;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace EducationUI
{
    public class LevelUpBtn : GButton
    {
		public GTextField titile;
		public GGraph effectGraph;

		public const string URL = "ui://i5c3g3lslv78tadiy3";

		public override void ConstructFromResource()
		{
			// The base call runs first, so ConstructFromXML has already bound effectGraph.
			base.ConstructFromResource();
			
			SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_731", 1, effectGraph).setAnimation("ui1", true);
			effectGraph.visible = false;
		}

		public static LevelUpBtn CreateInstance()
        {
            return (LevelUpBtn)UIPackage.CreateObject("EducationUI", "LevelUpBtn");
        }

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Child 0 is not bound; the title is at index 1.
			titile = (GTextField)GetChildAt(1);
			effectGraph = (GGraph)GetChildAt(2);
		}
    }
}

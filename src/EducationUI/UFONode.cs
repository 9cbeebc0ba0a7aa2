/*
 * Plays a three-stage Spine animation (move, stay, move end) on the graph child; start must run
 * first to create the skeleton in saNode, and the node never takes touch input.
 */
using FairyGUI;
using FairyGUI.Utils;
using Spine.Unity;

namespace EducationUI
{
	public class UFONode : GComponent
	{
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			base.touchable = false;
		}

		public void start()
		{
			this._sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("bigdisaster4", 1f, this.saNode, false);
		}

		/// <summary>
		/// The one-shot clips return setAnimation's float result, while playStay loops and returns
		/// nothing.
		/// </summary>
		public float playMove()
		{
			return this._sa.setAnimation("feidie1", false, 0, 0f);
		}

		public void playStay()
		{
			this._sa.setAnimation("feidie2", true, 0, 0f);
		}

		public float playMoveEnd()
		{
			return this._sa.setAnimation("feidie3", false, 0, 0f);
		}

		public static UFONode CreateInstance()
		{
			return (UFONode)UIPackage.CreateObject("EducationUI", "UFONode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			this.saNode = (GGraph)base.GetChildAt(0);
		}

		private SkeletonAnimation _sa;

		public GGraph saNode;

		public const string URL = "ui://i5c3g3ls10rqvtadj69";
	}
}

/*
 * An explosion node that plays a Spine "boom1" animation alongside its transition. It reports the
 * "boomAni" label to the caller and disposes itself when the transition ends.
 */
using FairyGUI;
using FairyGUI.Utils;
using Spine.Unity;
using UnityEngine;

namespace EducationUI {
	public class DisasterAirshipNode : GComponent {

		public const string URL = "ui://i5c3g3lsnccctadj57";
		public GGraph saNode;
		public Transition boomAni;
		private SkeletonAnimation _sa;

		public override void ConstructFromResource () {
			base.ConstructFromResource ();
			touchable = false;
			_sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph ("boom", 1, saNode);
		}

		/// <summary>
		/// Centered on xy: at xy (100,200) with size (40,20), the box runs from (80,190) and is 40
		/// by 20.
		/// </summary>
		public Rect contactBox {
			get {
				return new Rect {
					position = this.xy - (size * 0.5f),
					size = this.size
				};
			}
		}

		public void playMove (TransitionHook callback) {
			// Clearing the old hooks first leaves only the latest callback on the "boomAni" label.
			boomAni.ClearHooks ();
			boomAni.SetHook ("boomAni", callback);
			boomAni.Play (1, 0, () => { parent.RemoveChild (this, true); });
			_sa.setAnimation ("boom1", false);
		}

		public new static DisasterAirshipNode CreateInstance () {
			return (DisasterAirshipNode)UIPackage.CreateObject ("EducationUI", "DisasterAirshipNode");
		}

		public override void ConstructFromXML (XML xml) {
			base.ConstructFromXML (xml);
			saNode = (GGraph)GetChildAt (0);
			boomAni = GetTransitionAt (0);
		}
	}
}

/*
 * A tank explosion node that restarts its movie clip from frame 0, plays it once, and runs a
 * transition. The transition reports the "boomAni" label and disposes the node when it finishes.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace EducationUI {
	public class DisasterTankNode : GComponent {

		public const string URL = "ui://i5c3g3lsnccctadj56";

		public GMovieClip node;
		public Transition boomAni;

		public Rect contactBox {
			get {
				return new Rect {
					position = this.xy - (size * 0.5f),
					size = this.size
				};
			}
		}

		public void playMove (TransitionHook callback) {
			node.frame = 0;
			node.SetPlaySettings (0, -1, 1, -1);
			boomAni.SetHook ("boomAni", callback);
			boomAni.Play (1, 0, () => { parent.RemoveChild (this, true); });
		}

		public new static DisasterTankNode CreateInstance () {
			return (DisasterTankNode)UIPackage.CreateObject ("EducationUI", "DisasterTankNode");
		}

		public override void ConstructFromXML (XML xml) {
			base.ConstructFromXML (xml);
			node = (GMovieClip)GetChildAt (0);
			boomAni = GetTransitionAt (0);
		}
	}
}

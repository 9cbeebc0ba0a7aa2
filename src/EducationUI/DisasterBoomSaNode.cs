/*
 * A timed Spine blast. playMove starts the animation, and the caller then passes frame time to
 * updateStatus. The blast can hit boxes (canBox) for the first 30% of the animation, and isDel is
 * set once the full animation has passed.
 */
using FairyGUI;
using FairyGUI.Utils;
using Spine.Unity;
using UnityEngine;

namespace EducationUI {
	public class DisasterBoomSaNode : GComponent {

		public const string URL = "ui://i5c3g3lspndmtadj67";

		public bool isDel;
		public bool canBox;
		private float _delDelay;
		private float _canBoxDelay;
		private float _curDelay;

		public GGraph saNode;

		public Rect contactBox {
			get {
				return new Rect {
					position = this.xy - (size * 0.5f),
					size = this.size
				};
			}
		}

		/// <summary>
		/// With a 2-second animation, canBox turns false at 0.6 seconds and isDel turns true at 2
		/// seconds.
		/// </summary>
		public void updateStatus (float dt) {
			_curDelay += dt;
			if (_curDelay >= _delDelay) {
				isDel = true;
			}
			if (_curDelay >= _canBoxDelay) {
				canBox = false;
			}
		}

		public void playMove () {
			// Each call builds a new SkeletonAnimation on saNode.
			SkeletonAnimation s = SkeletonAnimation_Init.getSkeletonAnimationGGraph ("disaster12", 1, saNode);
			_delDelay = s.setAnimation ("boom", false);
			_canBoxDelay = _delDelay * 0.3f;
			isDel = false;
			canBox = true;
		}

		public new static DisasterBoomSaNode CreateInstance () {
			return (DisasterBoomSaNode)UIPackage.CreateObject ("EducationUI", "DisasterBoomSaNode");
		}

		public override void ConstructFromXML (XML xml) {
			base.ConstructFromXML (xml);
			saNode = (GGraph)GetChildAt (0);
		}
	}
}

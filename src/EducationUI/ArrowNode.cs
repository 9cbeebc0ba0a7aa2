/*
 * A projectile node that plays one of five move transitions and its matching burst clip, chosen by
 * index. playMove calls the caller's hook partway through the move and removes and disposes the
 * node when the move ends, so every call consumes the node.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace EducationUI {
	public class ArrowNode : GComponent {

		public const string URL = "ui://i5c3g3lsu4k0tadj4c";

		/// <summary>
		/// Must be 0 to 4: it selects transition index directly and the child "boomAni" + (index +
		/// 1), so index 2 uses the third transition and boomAni3.
		/// </summary>
		public int index;
		public GMovieClip boomAni1;
		public GMovieClip boomAni2;
		public GMovieClip boomAni3;
		public GMovieClip boomAni4;
		public GMovieClip boomAni5;
		public GImage iconNode;
		public GGraph body1;
		public GGraph body2;

		public Transition moveAni1;
		public Transition moveAni2;
		public Transition moveAni3;
		public Transition moveAni4;
		public Transition moveAni5;

		public override void ConstructFromResource () {
			base.ConstructFromResource ();
			touchable = false;
		}

		public void playMove (TransitionHook callback) {
			Transition t = GetTransitionAt (index);
			t.SetHook ("boomEvent", callback);
			t.Play (1, 0, () => {
				parent.RemoveChild (this, true);
			});
		}

		public void playBoom () {
			GMovieClip ani = (GMovieClip)GetChild ("boomAni" + (index + 1));
			ani.frame = 0;
			// Plays the clip once, from frame 0 through the last frame.
			ani.SetPlaySettings (0, -1, 1, -1);
		}

		/// <summary>
		/// Unlike the Disaster nodes, this box is not centered: it starts at xy and spans size.
		/// </summary>
		public Rect contactBox {
			get {
				return new Rect {
					position = xy,
					size = size
				};
			}  
		}

		public new static ArrowNode CreateInstance () {
			return (ArrowNode)UIPackage.CreateObject ("EducationUI", "ArrowNode");
		}

		public override void ConstructFromXML (XML xml) {
			base.ConstructFromXML (xml);
			boomAni1 = (GMovieClip)GetChildAt (0);
			boomAni2 = (GMovieClip)GetChildAt (1);
			boomAni3 = (GMovieClip)GetChildAt (2);
			boomAni4 = (GMovieClip)GetChildAt (3);
			boomAni5 = (GMovieClip)GetChildAt (4);
			iconNode = (GImage)GetChildAt (5);
			body1 = (GGraph)GetChildAt (6);
			body2 = (GGraph)GetChildAt (7);
			moveAni1 = GetTransitionAt (0);
			moveAni2 = GetTransitionAt (1);
			moveAni3 = GetTransitionAt (2);
			moveAni4 = GetTransitionAt (3);
			moveAni5 = GetTransitionAt (4);
		}
	}
}

/*
 * A single-path version of ArrowNode: one move transition and one burst clip. playMove hooks the
 * caller's callback to the "boomEvent" label and removes the node on completion, so the node
 * cannot be replayed.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace EducationUI {
	public class BigBombNode : GComponent {

		public const string URL = "ui://i5c3g3lsnx8atadj5a";

		public GGraph body1;
		public GGraph body2;
		public GMovieClip boomAni;
		public GImage iconNode;

		public Transition moveAni;

		public override void ConstructFromResource () {
			base.ConstructFromResource ();
			touchable = false;
		}

		public void playMove (TransitionHook callback) {
			moveAni.SetHook ("boomEvent", callback);
			moveAni.Play (1, 0, () => {
				// RemoveChild with true disposes the node as well as detaching it.
				parent.RemoveChild (this, true);
			});
		}


		public void playBoom () {
			boomAni.frame = 0;
			boomAni.SetPlaySettings (0, -1, 1, -1);
		}

		/// <summary>
		/// The box starts at xy rather than being centered on it.
		/// </summary>
		public Rect contactBox {
			get {
				return new Rect {
					position = xy,
					size = size
				};
			}  
		}

		public new static BigBombNode CreateInstance () {
			return (BigBombNode)UIPackage.CreateObject ("EducationUI", "BigBombNode");
		}

		public override void ConstructFromXML (XML xml) {
			base.ConstructFromXML (xml);
			body1 = (GGraph)GetChildAt (0);
			body2 = (GGraph)GetChildAt (1);
			boomAni = (GMovieClip)GetChildAt (2);
			iconNode = (GImage)GetChildAt (3);
			moveAni = GetTransitionAt (0);
		}
	}
}

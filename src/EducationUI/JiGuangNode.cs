/*
 * Non-touchable effect that plays its move transition once, invokes a caller hook at the
 * "boomEvent" label, and removes itself from its parent when the transition ends. playBoom
 * restarts the boom clip for a single pass, and contactBox gives its bounds.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace EducationUI
{
    public class JiGuangNode : GComponent
    {
		public GMovieClip boomAni1;
		public GImage iconNode;
		public GGraph body1;
		public GGraph body2;
		public Transition moveAni1;

		public const string URL = "ui://i5c3g3ls10rqvtadj68";

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			
			// Turned off so the effect does not intercept clicks on what lies beneath it.
			this.touchable = false;
		}
		
		public void playMove(TransitionHook callback)
		{
			Transition moveAni = moveAni1;
			// The hook is set before Play, so it fires during this run.
			moveAni.SetHook("boomEvent", callback);
			moveAni.Play(1, 0, delegate()
			{
				// Passing true disposes the node as well, so it cannot be reused after the move
				// finishes.
				parent.RemoveChild(this, true);
			});
		}
		
		public void playBoom()
		{
			GMovieClip boomAni = boomAni1;
			// Rewinds to frame 0, then plays from the start to the last frame (-1) exactly once.
			boomAni.frame = 0;
			boomAni.SetPlaySettings(0, -1, 1);
		}

		public Rect contactBox
		{
			get
			{
				// Built from xy and size, so it uses the parent's coordinate space.
				return new Rect()
				{
					position = xy,
					size = size
				};
			}
		}

		public static JiGuangNode CreateInstance()
        {
            return (JiGuangNode)UIPackage.CreateObject("EducationUI", "JiGuangNode");
        }

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			boomAni1 = (GMovieClip)GetChildAt(0);
			iconNode = (GImage)GetChildAt(1);
			body1 = (GGraph)GetChildAt(2);
			body2 = (GGraph)GetChildAt(3);
			moveAni1 = GetTransitionAt(0);
		}
    }
}

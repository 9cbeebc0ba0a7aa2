/*
 * Human figure laid out like HumanNode2, with the female skill-dead clip before the male one. Each
 * move is reported through positionChangedEvent after the base handling.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace EducationUI
{
    public class HumanNode3 : GComponent, IHumanNode
    {
		public Controller aniStatus;
		public GMovieClip malehold;
		public GMovieClip maledead;
		public GMovieClip malerun;
		public GMovieClip femalehold;
		public GMovieClip femaledead;
		public GMovieClip femalerun;
		public GMovieClip femaleskilldead;
		public GMovieClip maleskilldead;
		public GGraph body1;
		public GGraph body2;

		public const string URL = "ui://i5c3g3lsq6oqtadj5u";

		public event PositionChanged positionChangedEvent;

		protected override void HandlePositionChanged()
		{
			// The base update comes first, so the event reports the position that has already
			// changed; it is skipped when nobody listens.
			base.HandlePositionChanged();
			
			if (positionChangedEvent != null)
			{
				positionChangedEvent();
			}
		}

		public static HumanNode3 CreateInstance()
        {
            return (HumanNode3)UIPackage.CreateObject("EducationUI", "HumanNode3");
        }

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			aniStatus = GetControllerAt(0);
			malehold = (GMovieClip)GetChildAt(0);
			maledead = (GMovieClip)GetChildAt(1);
			malerun = (GMovieClip)GetChildAt(2);
			femalehold = (GMovieClip)GetChildAt(3);
			femaledead = (GMovieClip)GetChildAt(4);
			femalerun = (GMovieClip)GetChildAt(5);
			// The skill-dead indices are swapped relative to HumanNode0, so copying that binding
			// here would attach the wrong clips.
			femaleskilldead = (GMovieClip)GetChildAt(6);
			maleskilldead = (GMovieClip)GetChildAt(7);
			body1 = (GGraph)GetChildAt(8);
			body2 = (GGraph)GetChildAt(9);
		}
    }
}

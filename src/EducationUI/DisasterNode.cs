/*
 * A disaster display node that re-raises FairyGUI position changes as positionChangedEvent. It
 * uses the buff controller both to show a buff and to decide whether the UI node follows a given
 * position.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace EducationUI {
	public class DisasterNode : GComponent, IDisasterNode {
		public const string URL = "ui://i5c3g3lsq6oqtadj64";
		public Controller aniStatus;
		public GGraph backGraph;
		public GGraph saGraph;
		public TouchEffectNode touchEffectNode;
		public DisasterUINode uiNode;

		public event PositionChanged positionChangedEvent;

		protected override void HandlePositionChanged () {
			base.HandlePositionChanged ();
			if (positionChangedEvent != null) {
				positionChangedEvent ();
			}
		}

		public void UpdateBuffUI (BuffType type) {
			// The BuffType's integer value is used as the controller page index.
			uiNode.buffStatus.selectedIndex = (int)type;
		}

		public void UpdateUIP (Vector2 xy) {
			// Page 0 means no buff, and while it is selected the UI node stays where it is.
			if (uiNode.buffStatus.selectedIndex == 0) return;
			uiNode.xy = xy;
		}

		public new static DisasterNode CreateInstance () {
			return (DisasterNode)UIPackage.CreateObject ("EducationUI", "DisasterNode");
		}

		public override void ConstructFromXML (XML xml) {
			base.ConstructFromXML (xml);
			aniStatus = GetControllerAt (0);
			// Child 0 is not bound.
			backGraph = (GGraph)GetChildAt (1);
			saGraph = (GGraph)GetChildAt (2);
			touchEffectNode = (TouchEffectNode)GetChildAt (3);
			uiNode = (DisasterUINode)GetChildAt (4);
		}
	}
}

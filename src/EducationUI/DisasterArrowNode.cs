/*
 * Two images with a collision box centered on the node's position. Callers test overlaps against
 * it.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace EducationUI {
	public class DisasterArrowNode : GComponent {
		public const string URL = "ui://i5c3g3lsoqmctadj4b";

		public GImage node1;
		public GImage node2;

		/// <summary>
		/// For xy (50,50) and size (20,10), the box starts at (40,45).
		/// </summary>
		public Rect contactBox {
			get {
				return new Rect {
					position = this.xy - (size * 0.5f),
					size = this.size
				};
			}
		}

		public new static DisasterArrowNode CreateInstance () {
			return (DisasterArrowNode)UIPackage.CreateObject ("EducationUI", "DisasterArrowNode");
		}

		public override void ConstructFromXML (XML xml) {
			base.ConstructFromXML (xml);
			node1 = (GImage)GetChildAt (0);
			node2 = (GImage)GetChildAt (1);
		}
	}
}

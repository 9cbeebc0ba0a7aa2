/*
 * Wraps the "TabBtn" button and binds its loader, two title fields, a tips node and a movie clip
 * by child index.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
	public class TabBtn : GButton
	{
		/// <summary>
		/// Writes the same name into both title fields so they always hold matching text; setting
		/// only one would let them diverge.
		/// </summary>
		public void setTitleLabel(string name)
		{
			this.titleLabel.text = name;
			this.titleLabel1.text = name;
		}

		public static TabBtn CreateInstance()
		{
			return (TabBtn)UIPackage.CreateObject("EducationUI", "TabBtn");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			this.bg = (GLoader)base.GetChildAt(0);
			this.titleLabel = (GTextField)base.GetChildAt(1);
			this.titleLabel1 = (GTextField)base.GetChildAt(2);
			this.tipsNode = (FreeNode2)base.GetChildAt(3);
			this.newNode = (GMovieClip)base.GetChildAt(4);
		}

		public GLoader bg;

		public GTextField titleLabel;

		public GTextField titleLabel1;

		public FreeNode2 tipsNode;

		public GMovieClip newNode;

		public const string URL = "ui://i5c3g3lsb09ptadj32";
	}
}

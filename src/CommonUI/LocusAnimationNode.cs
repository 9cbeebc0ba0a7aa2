using FairyGUI;
using UnityEngine;

namespace CommonUI
{
	/// <summary>
	/// Full-screen overlay for the item animations: items flying along a locus, income counts and
	/// collect effects, each removing itself when done. Positions are given in GRoot space. The
	/// status page "remove" clears whatever is still playing.
	/// </summary>
	public class LocusAnimationNode : GComponent
	{
		public Controller status;
		public const string URL = "ui://r2kxv8jam4p12";

		public static LocusAnimationNode CreateInstance()
		{
			return (LocusAnimationNode)UIPackage.CreateObject("CommonUI", "LocusAnimationNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			status = GetControllerAt(0);
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			// An overlay over the whole screen: taps go through to what is under it.
			touchable = false;
			status.onChanged.Add(onStatusChanged);
		}

		private void onStatusChanged()
		{
			if (status.selectedPage == "remove")
			{
				RemoveChildren(0, -1, true);
			}
		}

		public GObject CreateObjectNode(Vector2 startPos, ObjectConfig objectData, bool pivotAsAnchor, float scale)
		{
			GLoader node = new GLoader();
			node.url = objectData.ShowUrl;
			node.SetPivot(0.5f, 0.5f, pivotAsAnchor);
			node.scale = Vector2.one * scale;
			node.xy = GlobalToLocal(startPos);
			AddChild(node);
			return node;
		}

		public ObjectLocusNode CreateObjectLocusNode(GObject objectNode, Vector2 startPos, Vector2 endPos, bool random, string locusName)
		{
			if (locusName != null)
			{
				objectNode.name = locusName;
			}
			return new ObjectLocusNode(objectNode, GlobalToLocal(startPos), GlobalToLocal(endPos), random);
		}

		/// <summary>
		/// "+count" rising from startPos; index stacks several counts one above the other.
		/// </summary>
		public void CreateIncomeCountNode(ObjectKeyCount product, int index, Vector2 startPos, bool isAdd, float scale, int mantoId)
		{
			GTextField label = new GTextField();
			label.text = (isAdd ? "+" : "-") + product.Count.toMPString();
			label.scale = Vector2.one * scale;
			label.xy = GlobalToLocal(startPos) + new Vector2(0, -40 * index);
			AddChild(label);
			label.CreateSequence(true)
				.Append(label.DoTweenMove(label.xy + new Vector2(0, -100), 0.8f, true))
				.AppendCallback(() => RemoveChild(label, true));
		}

		public void CreateEffectPoolNode(Vector2 startPos, Vector2 size, float scale, bool changePivot)
		{
			GGraph effect = new GGraph();
			effect.SetSize(size.x, size.y);
			if (changePivot)
			{
				effect.SetPivot(0.5f, 0.5f, true);
			}
			effect.scale = Vector2.one * scale;
			effect.xy = GlobalToLocal(startPos);
			AddChild(effect);
			effect.CreateSequence(true)
				.Append(effect.DoTweenFade(0, 0.3f, true))
				.AppendCallback(() => RemoveChild(effect, true));
		}
	}
}

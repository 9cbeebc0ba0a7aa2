using FairyGUI;
using UnityEngine;

namespace CommonUI
{
	/// <summary>
	/// Moves an item node of a LocusAnimationNode from its start to its end point (0.5 seconds, or a
	/// random 0.4 to 0.6 seconds), then removes it.
	/// </summary>
	public class ObjectLocusNode
	{
		private static System.Random _random = new System.Random();

		public GObject node;

		public ObjectLocusNode(GObject objectNode, Vector2 startPos, Vector2 endPos, bool random)
		{
			node = objectNode;
			node.xy = startPos;
			float duration = random ? 0.4f + 0.2f * (float)_random.NextDouble() : 0.5f;
			node.CreateSequence(true)
				.Append(node.DoTweenMove(endPos, duration, true))
				.AppendCallback(() => node.Dispose());
		}
	}
}

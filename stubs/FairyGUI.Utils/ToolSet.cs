// Stand-in for FairyGUI's ToolSet helpers (only the re-parenting the game calls).
using UnityEngine;

namespace FairyGUI.Utils
{
	public static class ToolSet
	{
		public static void SetParent(Transform t, Transform parent)
		{
			t.SetParent(parent, false);
		}
	}
}

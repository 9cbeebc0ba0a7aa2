// Stand-in for FairyGUI's UIConfig: global UI settings the game assigns.
using UnityEngine;

namespace FairyGUI
{
	public class UIConfig : MonoBehaviour
	{
		public static string defaultFont = string.Empty;
		public static NAudioClip buttonSound;
		public static Color modalLayerColor = new Color(0f, 0f, 0f, 0.4f);
		public static int clickDragSensitivity = 2;
		public static int touchDragSensitivity = 10;
		public static int touchScrollSensitivity = 20;
	}
}

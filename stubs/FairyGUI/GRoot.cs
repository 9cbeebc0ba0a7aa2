// Stand-in for FairyGUI's GRoot: the screen-sized top of the UI tree with windows, popups, the modal layer, path lookup and a text dump.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace FairyGUI
{
	public class GRoot : GComponent
	{
		static GRoot _inst;

		GGraph _modalLayer;
		List<GObject> _popups = new List<GObject>();
		bool _soundEnabled = true;

		public static GRoot inst
		{
			get
			{
				if (_inst == null)
					_inst = new GRoot();
				return _inst;
			}
		}

		GRoot()
		{
			name = "GRoot";
			opaque = false;
			SetSize(Screen.width, Screen.height);
			Engine.onFrame += Update;
		}

		/// <summary>Each frame: follow the screen size and call OnUpdate on the visible components.</summary>
		void Update()
		{
			if (width != Screen.width || height != Screen.height)
				SetSize(Screen.width, Screen.height);
			CallOnUpdate();
		}

		public GGraph modalLayer
		{
			get
			{
				if (_modalLayer == null)
				{
					_modalLayer = new GGraph();
					_modalLayer.name = "modalLayer";
					_modalLayer.color = UIConfig.modalLayerColor;
				}
				return _modalLayer;
			}
		}

		public void EnableSound()
		{
			_soundEnabled = true;
		}

		public void DisableSound()
		{
			_soundEnabled = false;
		}

		protected override void HandleSizeChanged()
		{
			if (_modalLayer != null)
				_modalLayer.SetSize(width, height);
		}

		public void ShowWindow(Window win)
		{
			AddChild(win);
			AdjustModalLayer();
		}

		public void HideWindowImmediately(Window win)
		{
			HideWindowImmediately(win, false);
		}

		public void HideWindowImmediately(Window win, bool dispose)
		{
			if (win.parent == this)
				RemoveChild(win, dispose);
			else if (dispose)
				win.Dispose();
			AdjustModalLayer();
		}

		/// <summary>Puts the modal layer right under the topmost modal window, or removes it.</summary>
		internal void AdjustModalLayer()
		{
			if (_modalLayer != null && _modalLayer.parent != null)
				RemoveChild(_modalLayer);
			for (int i = numChildren - 1; i >= 0; i--)
			{
				Window win = GetChildAt(i) as Window;
				if (win != null && win.modal)
				{
					modalLayer.SetSize(width, height);
					AddChildAt(_modalLayer, i);
					return;
				}
			}
		}

		public void ShowPopup(GObject popup)
		{
			ShowPopup(popup, null);
		}

		/// <summary>Shows popup under target (or at the last touch); a touch outside it closes it.</summary>
		public void ShowPopup(GObject popup, GObject target)
		{
			_popups.Remove(popup);
			_popups.Add(popup);
			AddChild(popup);
			Vector2 pos = target != null ? target.LocalToGlobal(new Vector2(0, target.height)) : Stage.inst.touchPosition;
			popup.xy = new Vector2(System.Math.Clamp(pos.x, 0, System.Math.Max(0, width - popup.width)), System.Math.Clamp(pos.y, 0, System.Math.Max(0, height - popup.height)));
		}

		public void HidePopup()
		{
			foreach (GObject popup in _popups.ToArray())
				HidePopup(popup);
		}

		public void HidePopup(GObject popup)
		{
			_popups.Remove(popup);
			if (popup.parent == this)
				RemoveChild(popup);
		}

		internal void ClosePopups(GObject touchTarget)
		{
			foreach (GObject popup in _popups.ToArray())
			{
				GObject obj = touchTarget;
				while (obj != null && obj != popup)
					obj = obj.parent;
				if (obj == null)
					HidePopup(popup);
			}
		}

		/// <summary>
		/// Resolves a '/'-separated path of object names from GRoot. A window whose own name does not
		/// match is looked through, so its contentPane is reached by the contentPane's name. Among
		/// children of the same name the topmost shown one wins.
		/// </summary>
		public GObject FindByPath(string path)
		{
			GObject obj = this;
			foreach (string part in path.Split(new char[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries))
			{
				GComponent com = obj as GComponent;
				if (com == null)
					return null;
				obj = FindChild(com, part);
				if (obj == null)
					return null;
			}
			return obj;
		}

		static GObject FindChild(GComponent com, string childName)
		{
			GObject found = null;
			for (int i = com.numChildren - 1; i >= 0; i--)
			{
				GObject child = com.GetChildAt(i);
				GObject match = child.name == childName ? child : null;
				if (match == null && child is Window)
					match = FindChild((Window)child, childName);
				if (match != null)
				{
					if (match.shown)
						return match;
					if (found == null)
						found = match;
				}
			}
			return found;
		}

		/// <summary>Text picture of the visible tree: name, kind, text, selected controller pages; indented.</summary>
		public string Dump()
		{
			StringBuilder sb = new StringBuilder();
			DumpObject(sb, this, 0);
			return sb.ToString();
		}

		static void DumpObject(StringBuilder sb, GObject obj, int depth)
		{
			if (!obj.shown)
				return;
			sb.Append(' ', depth * 2);
			sb.Append(obj.name.Length > 0 ? obj.name : "-");
			sb.Append(" (").Append(KindOf(obj)).Append(")");
			string text = obj is GComponent && !(obj is GLabel || obj is GButton || obj is GComboBox) ? null : obj.text;
			if (!string.IsNullOrEmpty(text))
				sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append("\"");
			GButton button = obj as GButton;
			if (button != null && button.selected)
				sb.Append(" selected");
			GProgressBar bar = obj as GProgressBar;
			if (bar != null)
				sb.Append(" ").Append(bar.value).Append("/").Append(bar.max);
			GComponent com = obj as GComponent;
			if (com != null)
			{
				foreach (Controller c in com._controllers)
					sb.Append(" [").Append(c.name).Append("=").Append(c.selectedPage).Append("]");
			}
			sb.Append('\n');
			if (com != null)
			{
				for (int i = 0; i < com.numChildren; i++)
					DumpObject(sb, com.GetChildAt(i), depth + 1);
			}
		}

		static string KindOf(GObject obj)
		{
			System.Type type = obj.GetType();
			if (type.Namespace == "FairyGUI")
				return type.Name;
			System.Type baseType = type.BaseType;
			while (baseType.Namespace != "FairyGUI")
				baseType = baseType.BaseType;
			return type.Name + ":" + baseType.Name;
		}
	}
}

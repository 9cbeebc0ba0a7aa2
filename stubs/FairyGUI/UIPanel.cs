// Stand-in for FairyGUI's UIPanel: a MonoBehaviour that creates a package component and puts it at the bottom of GRoot.
using UnityEngine;

namespace FairyGUI
{
	public class UIPanel : MonoBehaviour
	{
		public string packageName;
		public string componentName;

		GComponent _ui;

		public GComponent ui
		{
			get { return _ui; }
		}

		public void CreateUI()
		{
			if (_ui != null)
				_ui.Dispose();
			_ui = UIPackage.CreateObject(packageName, componentName).asCom;
			GRoot.inst.AddChildAt(_ui, 0);
		}

		void OnDestroy()
		{
			if (_ui != null)
			{
				_ui.Dispose();
				_ui = null;
			}
		}
	}
}

// Stand-in for FairyGUI's Controller: named pages of a component with a selected page and change events.
using System;
using System.Collections.Generic;
using FairyGUI.Utils;

namespace FairyGUI
{
	public class Controller : EventDispatcher
	{
		public string name;
		internal GComponent parent;
		List<string> _pageNames = new List<string>();
		int _selectedIndex = -1;
		EventListener _onChanged;

		public EventListener onChanged
		{
			get { return _onChanged ?? (_onChanged = new EventListener(this, "onChanged")); }
		}

		internal void Setup(XML xml)
		{
			name = xml.GetAttribute("name");
			string[] pages = xml.GetAttributeArray("pages");
			if (pages != null)
				_pageNames.AddRange(pages);
			if (_pageNames.Count > 0)
				_selectedIndex = xml.GetAttributeInt("selected", 0);
		}

		public int selectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				if (_selectedIndex != value)
				{
					if (value < -1 || value >= _pageNames.Count)
						throw new IndexOutOfRangeException("Controller " + name + " has no page " + value);
					_selectedIndex = value;
					if (_onChanged != null)
						_onChanged.Call();
				}
			}
		}

		public string selectedPage
		{
			get { return _selectedIndex >= 0 ? _pageNames[_selectedIndex] : null; }
			set
			{
				// An unknown page name is ignored in this stub; FairyGUI's Controller selects page
				// 0 instead.
				int i = _pageNames.IndexOf(value);
				if (i != -1)
					selectedIndex = i;
			}
		}
	}
}

// Stand-in for FairyGUI's GComboBox: items/values, a dropdown popup holding a list named "list", selection and onChanged.
using System;
using FairyGUI.Utils;

namespace FairyGUI
{
	public class GComboBox : GComponent
	{
		public GComponent dropdown;
		/// <summary>FairyGUI's UIConfig.defaultComboBoxVisibleItemCount: the dropdown shows that many items unscrolled.</summary>
		const int VisibleItemCount = 10;

		protected GList _list;

		string[] _items = new string[0];
		string[] _values = new string[0];
		int _selectedIndex = -1;
		GObject _titleObject;
		EventListener _onChanged;

		public EventListener onChanged
		{
			get { return _onChanged ?? (_onChanged = new EventListener(this, "onChanged")); }
		}

		public string[] items
		{
			get { return _items; }
			set
			{
				_items = value ?? new string[0];
				// When items remain, FairyGUI's GComboBox moves an out-of-range selection to the
				// last item and a missing one to item 0; this stub clears it to -1 or leaves it at
				// -1.
				if (_selectedIndex >= _items.Length)
					_selectedIndex = -1;
				UpdateTitle();
			}
		}

		public string[] values
		{
			get { return _values; }
			set { _values = value ?? new string[0]; }
		}

		public int selectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				_selectedIndex = value >= 0 && value < _items.Length ? value : -1;
				UpdateTitle();
			}
		}

		public string value
		{
			get { return _selectedIndex >= 0 && _selectedIndex < _values.Length ? _values[_selectedIndex] : null; }
			set { selectedIndex = Array.IndexOf(_values, value); }
		}

		public override string text
		{
			get { return _titleObject != null ? _titleObject.text : (_selectedIndex >= 0 ? _items[_selectedIndex] : string.Empty); }
			set
			{
				if (_titleObject != null)
					_titleObject.text = value;
			}
		}

		void UpdateTitle()
		{
			text = _selectedIndex >= 0 ? _items[_selectedIndex] : string.Empty;
		}

		/// <summary>dropdown="itemId" (this package) or a ui:// URL; the dropdown component holds a GList named "list".</summary>
		internal override void ConstructExtension(XML xml)
		{
			_titleObject = GetChild("title");
			string url = xml.GetAttribute("dropdown");
			if (url != null)
			{
				if (!url.StartsWith("ui://"))
					url = "ui://" + packageItem.owner.id + url;
				dropdown = UIPackage.CreateObjectFromURL(url).asCom;
				_list = dropdown.GetChild("list").asList;
				_list.onClickItem.Add(__clickItem);
			}
		}

		protected virtual void RenderDropdownList()
		{
			_list.RemoveChildrenToPool();
			for (int i = 0; i < _items.Length; i++)
			{
				GObject item = _list.AddItemFromPool();
				item.text = _items[i];
				item.name = i < _values.Length ? _values[i] : string.Empty;
			}
			_list.ResizeToFit(VisibleItemCount);
		}

		internal override void HandleClick()
		{
			if (dropdown == null || dropdown.parent != null)
				return;
			_list.ClearSelection();
			RenderDropdownList();
			dropdown.width = width;
			GRoot.inst.ShowPopup(dropdown, this);
		}

		void __clickItem(EventContext context)
		{
			int index = _list.GetChildIndex((GObject)context.data);
			GRoot.inst.HidePopup(dropdown);
			selectedIndex = index;
			onChanged.Call();
		}

		public override void Dispose()
		{
			if (dropdown != null)
				dropdown.Dispose();
			base.Dispose();
		}
	}
}

// Stand-in for FairyGUI's GButton and GLabel: title/icon children, selection by mode and the "button" controller.
using FairyGUI.Utils;

namespace FairyGUI
{
	public enum ButtonMode
	{
		Common,
		Check,
		Radio
	}

	public class GLabel : GComponent
	{
		string _title = string.Empty;
		string _icon;
		GObject _titleObject;
		GObject _iconObject;

		public string title
		{
			get { return _title; }
			set
			{
				_title = value ?? string.Empty;
				if (_titleObject != null)
					_titleObject.text = _title;
			}
		}

		public override string text
		{
			get { return title; }
			set { title = value; }
		}

		public override string icon
		{
			get { return _icon; }
			set
			{
				_icon = value;
				if (_iconObject != null)
					_iconObject.icon = value;
			}
		}

		internal override void ConstructExtension(XML xml)
		{
			_titleObject = GetChild("title");
			_iconObject = GetChild("icon");
			if (_titleObject != null)
				_title = _titleObject.text ?? string.Empty;
		}
	}

	public class GButton : GComponent
	{
		string _title = string.Empty;
		string _icon;
		bool _selected;
		GObject _titleObject;
		GObject _iconObject;
		Controller _buttonController;
		EventListener _onChanged;

		public ButtonMode mode;

		public EventListener onChanged
		{
			get { return _onChanged ?? (_onChanged = new EventListener(this, "onChanged")); }
		}

		public string title
		{
			get { return _title; }
			set
			{
				_title = value ?? string.Empty;
				if (_titleObject != null)
					_titleObject.text = _title;
			}
		}

		public override string text
		{
			get { return title; }
			set { title = value; }
		}

		public override string icon
		{
			get { return _icon; }
			set
			{
				_icon = value;
				if (_iconObject != null)
					_iconObject.icon = value;
			}
		}

		public bool selected
		{
			get { return _selected; }
			set
			{
				if (mode == ButtonMode.Common || _selected == value)
					return;
				_selected = value;
				// Only the up and down pages are used in this stub; FairyGUI's GButton also
				// switches to over, selectedOver and disabled pages when the controller has them.
				if (_buttonController != null)
					_buttonController.selectedPage = value ? "down" : "up";
			}
		}

		internal override void ConstructExtension(XML xml)
		{
			switch (xml.GetAttribute("mode"))
			{
				case "Check":
					mode = ButtonMode.Check;
					break;
				case "Radio":
					mode = ButtonMode.Radio;
					break;
			}
			_buttonController = GetController("button");
			_titleObject = GetChild("title");
			_iconObject = GetChild("icon");
			if (_titleObject != null)
				_title = _titleObject.text ?? string.Empty;
		}

		internal override void Setup(XML xml)
		{
			base.Setup(xml);
			selected = xml.GetAttributeBool("selected", _selected);
		}

		internal override void HandleClick()
		{
			if (mode == ButtonMode.Check)
			{
				selected = !_selected;
				onChanged.Call();
			}
			else if (mode == ButtonMode.Radio && !_selected)
			{
				selected = true;
				onChanged.Call();
			}
		}
	}
}

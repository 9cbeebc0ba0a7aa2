// Stand-in for FairyGUI's TypingEffect: reveals a text field's text one character per Print.
namespace FairyGUI
{
	public class TypingEffect
	{
		GTextField _textField;
		string _text;
		int _printed;

		public TypingEffect(GTextField textField)
		{
			_textField = textField;
		}

		public void Start()
		{
			_text = _textField.text;
			_printed = 0;
			_textField.text = string.Empty;
		}

		/// <summary>Shows one more character; false once everything is shown.</summary>
		public bool Print()
		{
			if (_text == null || _printed >= _text.Length)
				return false;
			_printed++;
			_textField.text = _text.Substring(0, _printed);
			return true;
		}

		public void Cancel()
		{
			if (_text != null)
				_textField.text = _text;
			_printed = _text != null ? _text.Length : 0;
		}
	}
}

// Stand-in for FairyGUI's leaf objects (GImage, GGraph, GGroup, GTextField, GRichTextField, GTextInput, GLoader, GMovieClip) and their text types.
using UnityEngine;
using FairyGUI.Utils;

namespace FairyGUI
{
	public enum AutoSizeType
	{
		None,
		Both,
		Height,
		Shrink
	}

	public class TextFormat
	{
		public int size;
	}

	public class RichTextField : Container
	{
	}

	public class InputTextField : RichTextField
	{
		EventListener _onSubmit;

		public EventListener onSubmit
		{
			get { return _onSubmit ?? (_onSubmit = new EventListener(this, "onSubmit")); }
		}
	}

	public class GImage : GObject
	{
	}

	public class GGraph : GObject
	{
		public Color color;

		/// <summary>Makes obj this graph's display object (the game wraps its skeletons this way).</summary>
		public void SetNativeObject(DisplayObject obj)
		{
			ReplaceDisplayObject(obj);
		}
	}

	public class GGroup : GObject
	{
		internal override void HitTestSelf(Vector2 pt, ref GObject result)
		{
		}
	}

	public class GTextField : GObject
	{
		string _text = string.Empty;
		TextFormat _textFormat = new TextFormat();

		public AutoSizeType autoSize;

		public override string text
		{
			get { return _text; }
			set { _text = value ?? string.Empty; }
		}

		public TextFormat textFormat
		{
			get { return _textFormat; }
			// Setting textFormat copies only size into the format this field already holds and
			// keeps the passed object apart, whereas FairyGUI's GTextField takes the whole new
			// format.
			set { _textFormat.size = value.size; }
		}
	}

	public class GRichTextField : GTextField
	{
	}

	public class GTextInput : GTextField
	{
		public int caretPosition;

		internal override DisplayObject CreateDisplayObject()
		{
			return new InputTextField();
		}

		public InputTextField inputTextField
		{
			get { return (InputTextField)displayObject; }
		}
	}

	public class GLoader : GObject
	{
		string _url;
		NTexture _texture;
		bool _external;

		public string url
		{
			get { return _url; }
			set
			{
				if (_url == value)
					return;
				ClearContent();
				_url = value;
				if (!string.IsNullOrEmpty(_url) && !_url.StartsWith("ui://"))
				{
					_external = true;
					LoadExternal();
				}
			}
		}

		public override string icon
		{
			get { return _url; }
			set { url = value; }
		}

		public NTexture texture
		{
			get { return _texture; }
		}

		protected virtual void LoadExternal()
		{
			Texture2D tex = (Texture2D)Resources.Load(_url, typeof(Texture2D));
			if (tex != null)
				onExternalLoadSuccess(new NTexture(tex));
			else
				onExternalLoadFailed();
		}

		protected virtual void FreeExternal(NTexture texture)
		{
		}

		protected void onExternalLoadSuccess(NTexture texture)
		{
			_texture = texture;
		}

		protected void onExternalLoadFailed()
		{
			_texture = null;
		}

		void ClearContent()
		{
			if (_external && _texture != null)
				FreeExternal(_texture);
			_external = false;
			_texture = null;
		}

		internal override void Setup(XML xml)
		{
			base.Setup(xml);
			string str = xml.GetAttribute("url");
			if (str != null)
				url = str;
		}

		public override void Dispose()
		{
			ClearContent();
			base.Dispose();
		}
	}

	/// <summary>No frames here: each play cycle lasts one frame; a negative times loops for ever.</summary>
	public class GMovieClip : GObject
	{
		bool _playing = true;
		int _frame;
		int _cyclesLeft = -1;
		int _endAt = -1;
		EventListener _onPlayEnd;
		TimerCallback _tick;

		public GMovieClip()
		{
			_tick = Tick;
		}

		public EventListener onPlayEnd
		{
			get { return _onPlayEnd ?? (_onPlayEnd = new EventListener(this, "onPlayEnd")); }
		}

		public bool playing
		{
			get { return _playing; }
			set { _playing = value; }
		}

		public int frame
		{
			get { return _frame; }
			set { _frame = value; }
		}

		/// <summary>
		/// The end argument is ignored here, and times 0 plays a single cycle, while FairyGUI's
		/// movie clip treats times 0 as an endless loop.
		/// </summary>
		public void SetPlaySettings(int start, int end, int times, int endAt = -1)
		{
			_frame = start;
			_endAt = endAt;
			_cyclesLeft = times < 0 ? -1 : System.Math.Max(times, 1);
			if (_cyclesLeft > 0)
				Timers.inst.AddUpdate(_tick);
			else
				Timers.inst.Remove(_tick);
		}

		void Tick(object param)
		{
			if (!_playing)
				return;
			if (--_cyclesLeft > 0)
				return;
			Timers.inst.Remove(_tick);
			if (_endAt >= 0)
				_frame = _endAt;
			if (_onPlayEnd != null)
				_onPlayEnd.Call();
		}

		public override void Dispose()
		{
			Timers.inst.Remove(_tick);
			base.Dispose();
		}
	}
}

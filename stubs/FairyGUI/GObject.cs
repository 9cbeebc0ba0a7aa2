// Stand-in for FairyGUI's GObject: a node of the UI tree with its geometry and events (nothing drawn).
using UnityEngine;
using FairyGUI.Utils;

namespace FairyGUI
{
	public class GObject : EventDispatcher
	{
		public string name = string.Empty;
		public object data;
		public PackageItem packageItem;

		float _x;
		float _y;
		float _width;
		float _height;
		float _pivotX;
		float _pivotY;
		bool _pivotAsAnchor;
		float _scaleX = 1;
		float _scaleY = 1;
		float _rotation;
		float _alpha = 1;
		bool _visible = true;
		bool _touchable = true;
		bool _grayed;
		int _sortingOrder;
		bool _disposed;
		internal GComponent _parent;
		DisplayObject _displayObject;

		EventListener _onClick;
		EventListener _onTouchBegin;
		EventListener _onTouchMove;
		EventListener _onTouchEnd;
		EventListener _onAddedToStage;
		EventListener _onRemovedFromStage;
		EventListener _onFocusOut;
		EventListener _onDragStart;
		EventListener _onDragMove;
		EventListener _onDragEnd;

		public bool draggable;

		public string resourceURL
		{
			get { return packageItem != null ? "ui://" + packageItem.owner.id + packageItem.id : null; }
		}

		public GObject()
		{
			_displayObject = CreateDisplayObject();
			_displayObject.gOwner = this;
		}

		internal virtual DisplayObject CreateDisplayObject()
		{
			return new DisplayObject();
		}

		public DisplayObject displayObject
		{
			get { return _displayObject; }
		}

		internal void ReplaceDisplayObject(DisplayObject obj)
		{
			_displayObject = obj;
			obj.gOwner = this;
		}

		public GComponent parent
		{
			get { return _parent; }
		}

		public GRoot root
		{
			get { return TopAncestor() as GRoot ?? GRoot.inst; }
		}

		public bool onStage
		{
			get { return TopAncestor() == GRoot.inst; }
		}

		GObject TopAncestor()
		{
			GObject p = this;
			while (p._parent != null)
				p = p._parent;
			return p;
		}

		public bool isDisposed
		{
			get { return _disposed; }
		}

		public EventListener onClick { get { return _onClick ?? (_onClick = new EventListener(this, "onClick")); } }
		public EventListener onTouchBegin { get { return _onTouchBegin ?? (_onTouchBegin = new EventListener(this, "onTouchBegin")); } }
		public EventListener onTouchMove { get { return _onTouchMove ?? (_onTouchMove = new EventListener(this, "onTouchMove")); } }
		public EventListener onTouchEnd { get { return _onTouchEnd ?? (_onTouchEnd = new EventListener(this, "onTouchEnd")); } }
		public EventListener onAddedToStage { get { return _onAddedToStage ?? (_onAddedToStage = new EventListener(this, "onAddedToStage")); } }
		public EventListener onRemovedFromStage { get { return _onRemovedFromStage ?? (_onRemovedFromStage = new EventListener(this, "onRemovedFromStage")); } }
		public EventListener onFocusOut { get { return _onFocusOut ?? (_onFocusOut = new EventListener(this, "onFocusOut")); } }
		public EventListener onDragStart { get { return _onDragStart ?? (_onDragStart = new EventListener(this, "onDragStart")); } }
		public EventListener onDragMove { get { return _onDragMove ?? (_onDragMove = new EventListener(this, "onDragMove")); } }
		public EventListener onDragEnd { get { return _onDragEnd ?? (_onDragEnd = new EventListener(this, "onDragEnd")); } }

		internal EventListener GetListener(string type)
		{
			switch (type)
			{
				case "onClick": return _onClick;
				case "onTouchBegin": return _onTouchBegin;
				case "onTouchMove": return _onTouchMove;
				case "onTouchEnd": return _onTouchEnd;
			}
			return null;
		}

		public float x
		{
			get { return _x; }
			set { SetXY(value, _y); }
		}

		public float y
		{
			get { return _y; }
			set { SetXY(_x, value); }
		}

		public Vector2 xy
		{
			get { return new Vector2(_x, _y); }
			set { SetXY(value.x, value.y); }
		}

		public void SetXY(float xv, float yv)
		{
			if (_x != xv || _y != yv)
			{
				_x = xv;
				_y = yv;
				HandlePositionChanged();
			}
		}

		public float width
		{
			get { return _width; }
			set { SetSize(value, _height); }
		}

		public float height
		{
			get { return _height; }
			set { SetSize(_width, value); }
		}

		public Vector2 size
		{
			get { return new Vector2(_width, _height); }
			set { SetSize(value.x, value.y); }
		}

		public void SetSize(float wv, float hv)
		{
			if (wv < 0)
				wv = 0;
			if (hv < 0)
				hv = 0;
			if (_width != wv || _height != hv)
			{
				_width = wv;
				_height = hv;
				HandleSizeChanged();
			}
		}

		public float actualWidth
		{
			get { return _width * System.Math.Abs(_scaleX); }
		}

		public float actualHeight
		{
			get { return _height * System.Math.Abs(_scaleY); }
		}

		public float pivotX
		{
			get { return _pivotX; }
			set { SetPivot(value, _pivotY, _pivotAsAnchor); }
		}

		public float pivotY
		{
			get { return _pivotY; }
			set { SetPivot(_pivotX, value, _pivotAsAnchor); }
		}

		public Vector2 pivot
		{
			get { return new Vector2(_pivotX, _pivotY); }
			set { SetPivot(value.x, value.y, _pivotAsAnchor); }
		}

		public bool pivotAsAnchor
		{
			get { return _pivotAsAnchor; }
		}

		public void SetPivot(float xv, float yv, bool asAnchor = false)
		{
			_pivotX = xv;
			_pivotY = yv;
			_pivotAsAnchor = asAnchor;
		}

		public float scaleX
		{
			get { return _scaleX; }
			set { _scaleX = value; }
		}

		public float scaleY
		{
			get { return _scaleY; }
			set { _scaleY = value; }
		}

		public Vector2 scale
		{
			get { return new Vector2(_scaleX, _scaleY); }
			set { SetScale(value.x, value.y); }
		}

		public void SetScale(float xv, float yv)
		{
			_scaleX = xv;
			_scaleY = yv;
		}

		public float rotation
		{
			get { return _rotation; }
			set { _rotation = value; }
		}

		public float alpha
		{
			get { return _alpha; }
			set { _alpha = value; }
		}

		public bool visible
		{
			get { return _visible; }
			set { _visible = value; }
		}

		/// <summary>Set from a descriptor's gear="controller:page1,page2": shown only on those pages of the parent's controller.</summary>
		internal Controller _gearController;
		internal string[] _gearPages;

		/// <summary>visible, and on one of its gear pages if it has a gear.</summary>
		internal bool shown
		{
			get { return _visible && (_gearController == null || System.Array.IndexOf(_gearPages, _gearController.selectedPage) != -1); }
		}

		public bool touchable
		{
			get { return _touchable; }
			set { _touchable = value; }
		}

		public bool grayed
		{
			get { return _grayed; }
			set { _grayed = value; }
		}

		public bool enabled
		{
			get { return !_grayed && _touchable; }
			set
			{
				grayed = !value;
				touchable = value;
			}
		}

		public int sortingOrder
		{
			get { return _sortingOrder; }
			set
			{
				if (value < 0)
					value = 0;
				if (_sortingOrder != value)
				{
					_sortingOrder = value;
					if (_parent != null)
						_parent.ChildSortingOrderChanged(this);
				}
			}
		}

		public virtual string text
		{
			get { return null; }
			set { }
		}

		public virtual string icon
		{
			get { return null; }
			set { }
		}

		public GComponent asCom { get { return this as GComponent; } }
		public GButton asButton { get { return this as GButton; } }
		public GGraph asGraph { get { return this as GGraph; } }
		public GList asList { get { return this as GList; } }

		protected virtual void HandlePositionChanged()
		{
		}

		protected virtual void HandleSizeChanged()
		{
		}

		/// <summary>Maps a point of this object's own space into its parent's (content) space.</summary>
		internal Vector2 LocalToParent(Vector2 pt)
		{
			float pvx = _pivotX * _width;
			float pvy = _pivotY * _height;
			float ox = _pivotAsAnchor ? _x - pvx : _x;
			float oy = _pivotAsAnchor ? _y - pvy : _y;
			float dx = (pt.x - pvx) * _scaleX;
			float dy = (pt.y - pvy) * _scaleY;
			if (_rotation != 0)
			{
				float rad = _rotation * (System.MathF.PI / 180f);
				float cos = System.MathF.Cos(rad);
				float sin = System.MathF.Sin(rad);
				float rx = dx * cos - dy * sin;
				float ry = dx * sin + dy * cos;
				dx = rx;
				dy = ry;
			}
			Vector2 result = new Vector2(ox + pvx + dx, oy + pvy + dy);
			if (_parent != null)
				result -= _parent.contentOffset;
			return result;
		}

		/// <summary>Inverse of LocalToParent.</summary>
		internal Vector2 ParentToLocal(Vector2 pt)
		{
			if (_parent != null)
				pt += _parent.contentOffset;
			float pvx = _pivotX * _width;
			float pvy = _pivotY * _height;
			float ox = _pivotAsAnchor ? _x - pvx : _x;
			float oy = _pivotAsAnchor ? _y - pvy : _y;
			float dx = pt.x - ox - pvx;
			float dy = pt.y - oy - pvy;
			if (_rotation != 0)
			{
				float rad = -_rotation * (System.MathF.PI / 180f);
				float cos = System.MathF.Cos(rad);
				float sin = System.MathF.Sin(rad);
				float rx = dx * cos - dy * sin;
				float ry = dx * sin + dy * cos;
				dx = rx;
				dy = ry;
			}
			dx = _scaleX != 0 ? dx / _scaleX : 0;
			dy = _scaleY != 0 ? dy / _scaleY : 0;
			return new Vector2(pvx + dx, pvy + dy);
		}

		/// <summary>Local points of an object whose pivot is its anchor count from the pivot, as in FairyGUI.</summary>
		public Vector2 LocalToGlobal(Vector2 pt)
		{
			return LocalToStage(pt + AnchorOffset);
		}

		public Vector2 GlobalToLocal(Vector2 pt)
		{
			return StageToLocal(pt) - AnchorOffset;
		}

		/// <summary>
		/// The root argument is ignored and the result equals LocalToGlobal; FairyGUI's divides by
		/// the content scale factor for the default root and otherwise converts into that root's
		/// space.
		/// </summary>
		public Vector2 LocalToRoot(Vector2 pt, GRoot r)
		{
			return LocalToGlobal(pt);
		}

		/// <summary>As in FairyGUI, only this object's anchor is added; the target space's is not taken off.</summary>
		public Vector2 TransformPoint(Vector2 pt, GObject targetSpace)
		{
			pt = LocalToGlobal(pt);
			return targetSpace != null ? targetSpace.StageToLocal(pt) : pt;
		}

		Vector2 AnchorOffset
		{
			get { return _pivotAsAnchor ? new Vector2(_pivotX * _width, _pivotY * _height) : Vector2.zero; }
		}

		Vector2 LocalToStage(Vector2 pt)
		{
			GObject p = this;
			while (p != null)
			{
				if (p is GRoot)
					break;
				pt = p.LocalToParent(pt);
				p = p._parent;
			}
			return pt;
		}

		Vector2 StageToLocal(Vector2 pt)
		{
			if (this is GRoot)
				return pt;
			if (_parent != null)
				pt = _parent.StageToLocal(pt);
			return ParentToLocal(pt);
		}

		/// <summary>
		/// restraint is ignored in this stub; FairyGUI's adds center and middle relations to the
		/// parent so the object stays centered when the parent resizes.
		/// </summary>
		public void Center(bool restraint = false)
		{
			GComponent r = _parent != null ? _parent : GRoot.inst;
			SetXY((int)((r.width - _width) / 2), (int)((r.height - _height) / 2));
		}

		public void MakeFullScreen()
		{
			SetSize(GRoot.inst.width, GRoot.inst.height);
		}

		public void RequestFocus()
		{
			Stage.inst.focus = this;
		}

		public void RemoveFromParent()
		{
			if (_parent != null)
				_parent.RemoveChild(this);
		}

		public GTweener TweenFade(float endValue, float duration)
		{
			return GTween.To(_alpha, endValue, duration).SetTarget(this).OnUpdate(t => alpha = t.value);
		}

		public GTweener TweenMoveY(float endValue, float duration)
		{
			return GTween.To(_y, endValue, duration).SetTarget(this).OnUpdate(t => y = t.value);
		}

		/// <summary>Applies the attributes of a child element of the descriptor.</summary>
		internal virtual void Setup(XML xml)
		{
			name = xml.GetAttribute("name", name);
			SetSize(xml.GetAttributeFloat("width", _width), xml.GetAttributeFloat("height", _height));
			SetXY(xml.GetAttributeFloat("x", _x), xml.GetAttributeFloat("y", _y));
			string[] arr = xml.GetAttributeArray("pivot");
			if (arr != null)
				SetPivot(ParseFloat(arr[0]), ParseFloat(arr[1]), xml.GetAttributeBool("anchor"));
			arr = xml.GetAttributeArray("scale");
			if (arr != null)
				SetScale(ParseFloat(arr[0]), ParseFloat(arr[1]));
			_rotation = xml.GetAttributeFloat("rotation", _rotation);
			_alpha = xml.GetAttributeFloat("alpha", _alpha);
			_visible = xml.GetAttributeBool("visible", _visible);
			_touchable = xml.GetAttributeBool("touchable", _touchable);
			_grayed = xml.GetAttributeBool("grayed", _grayed);
			string str = xml.GetAttribute("text");
			if (str != null)
				text = str;
			str = xml.GetAttribute("icon");
			if (str != null)
				icon = str;
		}

		internal static float ParseFloat(string s)
		{
			return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>What a click does to the object itself before its onClick listeners run.</summary>
		internal virtual void HandleClick()
		{
		}

		internal virtual void HitTestSelf(Vector2 pt, ref GObject result)
		{
			if (pt.x >= 0 && pt.y >= 0 && pt.x < _width && pt.y < _height)
				result = this;
		}

		internal virtual void DispatchStage(bool added)
		{
			if (added)
			{
				if (_onAddedToStage != null)
					_onAddedToStage.Call();
			}
			else
			{
				if (Stage.inst.focus == this)
					Stage.inst.focus = null;
				if (_onRemovedFromStage != null)
					_onRemovedFromStage.Call();
			}
		}

		public virtual void Dispose()
		{
			if (_disposed)
				return;
			_disposed = true;
			RemoveFromParent();
			GTween.Kill(this);
			_displayObject.Dispose();
		}
	}
}

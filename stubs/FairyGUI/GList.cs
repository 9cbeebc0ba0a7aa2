// Stand-in for FairyGUI's GList and ScrollPane: pooled items, item renderer/provider, selection, simple layout, scrolling by a drag along the layout (no inertia, no bounce).
using System.Collections.Generic;
using UnityEngine;
using FairyGUI.Utils;

namespace FairyGUI
{
	public delegate void ListItemRenderer(int index, GObject item);
	public delegate string ListItemProvider(int index);

	/// <summary>
	/// Scrolls its owner's children by posX/posY, kept between 0 and the overflow of the children past the view along
	/// its one direction. A touch on the owner that moves more than UIConfig.touchScrollSensitivity along that
	/// direction drags the content with it; the owner's hit test clips to its view.
	/// </summary>
	public class ScrollPane : EventDispatcher
	{
		GComponent _owner;
		bool _vertical;
		float _posX;
		float _posY;
		bool _scrolling;
		Vector2 _beginTouch;
		float _beginPos;
		public bool touchEffect = true;

		internal ScrollPane(GComponent owner, bool vertical)
		{
			_owner = owner;
			_vertical = vertical;
			owner.onTouchBegin.Add(__touchBegin);
		}

		public float posX
		{
			get { return _posX; }
			set { _posX = System.Math.Clamp(value, 0, _vertical ? 0 : Overflow().x); }
		}

		public float posY
		{
			get { return _posY; }
			set { _posY = System.Math.Clamp(value, 0, _vertical ? Overflow().y : 0); }
		}

		public void SetPosX(float value, bool ani)
		{
			posX = value;
		}

		/// <summary>How far the shown children reach past the view, at least zero.</summary>
		Vector2 Overflow()
		{
			float right = 0;
			float bottom = 0;
			foreach (GObject child in _owner._children)
			{
				if (!child.shown)
					continue;
				right = System.Math.Max(right, child.x + child.width);
				bottom = System.Math.Max(bottom, child.y + child.height);
			}
			return new Vector2(System.Math.Max(0, right - _owner.width), System.Math.Max(0, bottom - _owner.height));
		}

		/// <summary>Keeps the position within the content after the children changed.</summary>
		internal void OnContentChanged()
		{
			posX = _posX;
			posY = _posY;
		}

		void __touchBegin(EventContext context)
		{
			if (!touchEffect)
				return;
			_scrolling = false;
			_beginTouch = _owner.GlobalToLocal(Stage.inst.touchPosition);
			_beginPos = _vertical ? _posY : _posX;
			Stage.inst.onTouchMove.Add(__touchMove);
			Stage.inst.onTouchEnd.Add(__touchEnd);
		}

		void __touchMove(EventContext context)
		{
			Vector2 delta = _owner.GlobalToLocal(Stage.inst.touchPosition) - _beginTouch;
			float moved = _vertical ? delta.y : delta.x;
			if (!_scrolling && System.Math.Abs(moved) <= UIConfig.touchScrollSensitivity)
				return;
			_scrolling = true;
			if (_vertical)
				posY = _beginPos - moved;
			else
				posX = _beginPos - moved;
		}

		void __touchEnd(EventContext context)
		{
			Stage.inst.onTouchMove.Remove(__touchMove);
			Stage.inst.onTouchEnd.Remove(__touchEnd);
		}
	}

	public class GList : GComponent
	{
		/// <summary>URL ("ui://...") of the item AddItemFromPool creates when given none.</summary>
		public string defaultItem;
		public ListItemRenderer itemRenderer;
		public ListItemProvider itemProvider;

		Dictionary<string, Stack<GObject>> _pool = new Dictionary<string, Stack<GObject>>();
		string _layout = "column";
		float _lineGap;
		float _columnGap;
		bool _selectable = true;
		bool _building;
		EventListener _onClickItem;

		public EventListener onClickItem
		{
			get { return _onClickItem ?? (_onClickItem = new EventListener(this, "onClickItem")); }
		}

		internal override void Setup(XML xml)
		{
			base.Setup(xml);
			defaultItem = xml.GetAttribute("defaultItem", defaultItem);
			_layout = xml.GetAttribute("layout", _layout);
			_lineGap = xml.GetAttributeFloat("lineGap", _lineGap);
			_columnGap = xml.GetAttributeFloat("columnGap", _columnGap);
			_selectable = xml.GetAttribute("selectionMode") != "none";
			string overflow = xml.GetAttribute("overflow");
			if (overflow != "visible" && overflow != "hidden")
				_scrollPane = new ScrollPane(this, _layout != "row");
		}

		public GObject GetFromPool(string url)
		{
			if (string.IsNullOrEmpty(url))
				url = defaultItem;
			if (string.IsNullOrEmpty(url))
				throw new System.Exception("FairyGUI: list " + name + " has no defaultItem");
			url = UIPackage.NormalizeURL(url);
			Stack<GObject> stack;
			if (_pool.TryGetValue(url, out stack) && stack.Count > 0)
				return stack.Pop();
			GObject obj = UIPackage.CreateObjectFromURL(url);
			if (obj == null)
				throw new System.Exception("FairyGUI: list " + name + " cannot create " + url);
			return obj;
		}

		public void ReturnToPool(GObject obj)
		{
			string url = obj.resourceURL;
			Stack<GObject> stack;
			if (!_pool.TryGetValue(url, out stack))
			{
				stack = new Stack<GObject>();
				_pool[url] = stack;
			}
			stack.Push(obj);
		}

		public GObject AddItemFromPool()
		{
			return AddItemFromPool(null);
		}

		public GObject AddItemFromPool(string url)
		{
			return AddChild(GetFromPool(url));
		}

		public void RemoveChildToPoolAt(int index)
		{
			ReturnToPool(RemoveChildAt(index));
		}

		public void RemoveChildrenToPool()
		{
			RemoveChildrenToPool(0, -1);
		}

		public void RemoveChildrenToPool(int beginIndex, int endIndex)
		{
			if (endIndex < 0 || endIndex >= numChildren)
				endIndex = numChildren - 1;
			for (int i = beginIndex; i <= endIndex; ++i)
				RemoveChildToPoolAt(beginIndex);
		}

		public override GObject AddChildAt(GObject child, int index)
		{
			base.AddChildAt(child, index);
			Layout();
			return child;
		}

		public override GObject RemoveChildAt(int index, bool dispose)
		{
			GObject child = base.RemoveChildAt(index, dispose);
			Layout();
			return child;
		}

		/// <summary>Items are all real children here, so a virtual list is an ordinary one.</summary>
		public void SetVirtual()
		{
		}

		/// <summary>Every item is a real child here, so item and child indexes are the same.</summary>
		public int ChildIndexToItemIndex(int index)
		{
			return index;
		}

		public int numItems
		{
			get { return numChildren; }
			set
			{
				_building = true;
				for (int i = 0; i < value; i++)
				{
					string url = itemProvider != null ? UIPackage.NormalizeURL(itemProvider(i) ?? defaultItem) : null;
					if (i >= numChildren)
						AddChildAt(GetFromPool(url), i);
					else if (url != null && GetChildAt(i).resourceURL != url)
					{
						RemoveChildToPoolAt(i);
						AddChildAt(GetFromPool(url), i);
					}
				}
				if (numChildren > value)
					RemoveChildrenToPool(value, -1);
				_building = false;
				if (itemRenderer != null)
				{
					for (int i = 0; i < value; i++)
						itemRenderer(i, GetChildAt(i));
				}
				Layout();
			}
		}

		public int selectedIndex
		{
			get
			{
				for (int i = 0; i < numChildren; i++)
				{
					GButton button = GetChildAt(i) as GButton;
					if (button != null && button.selected)
						return i;
				}
				return -1;
			}
			set
			{
				for (int i = 0; i < numChildren; i++)
				{
					GButton button = GetChildAt(i) as GButton;
					if (button != null)
						button.selected = i == value;
				}
			}
		}

		public void ClearSelection()
		{
			selectedIndex = -1;
		}

		internal void HandleItemClick(GObject item)
		{
			if (_selectable && item is GButton && ((GButton)item).mode != ButtonMode.Check)
				selectedIndex = GetChildIndex(item);
			if (_onClickItem != null)
				_onClickItem.Call(item);
		}

		/// <summary>column: one item per line; row: one line; flow: left to right, wrapping at the list's width.</summary>
		void Layout()
		{
			if (_building)
				return;
			float cx = 0;
			float cy = 0;
			float lineHeight = 0;
			for (int i = 0; i < numChildren; i++)
			{
				GObject child = GetChildAt(i);
				if (!child.shown)
					continue;
				switch (_layout)
				{
					case "row":
						child.SetXY(cx, 0);
						cx += child.width + _columnGap;
						break;
					case "flow":
						if (cx > 0 && cx + child.width > width)
						{
							cx = 0;
							cy += lineHeight + _lineGap;
							lineHeight = 0;
						}
						child.SetXY(cx, cy);
						cx += child.width + _columnGap;
						lineHeight = System.Math.Max(lineHeight, child.height);
						break;
					default:
						child.SetXY(0, cy);
						cy += child.height + _lineGap;
						break;
				}
			}
			if (_scrollPane != null)
				_scrollPane.OnContentChanged();
		}

		/// <summary>Sizes the view to show its first itemCount items.</summary>
		public void ResizeToFit(int itemCount)
		{
			float bottom = 0;
			for (int i = 0; i < itemCount && i < numChildren; i++)
				bottom = System.Math.Max(bottom, GetChildAt(i).y + GetChildAt(i).height);
			height = bottom;
		}

		public override void Dispose()
		{
			foreach (Stack<GObject> stack in _pool.Values)
			{
				foreach (GObject obj in stack)
					obj.Dispose();
			}
			_pool.Clear();
			base.Dispose();
		}
	}
}

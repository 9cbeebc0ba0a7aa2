// Stand-in for FairyGUI's GComponent: children, controllers and transitions built from a package descriptor.
using System.Collections.Generic;
using UnityEngine;
using FairyGUI.Utils;

namespace FairyGUI
{
	public class GComponent : GObject
	{
		internal List<GObject> _children = new List<GObject>();
		internal List<Controller> _controllers = new List<Controller>();
		internal List<Transition> _transitions = new List<Transition>();
		internal ScrollPane _scrollPane;
		public bool opaque = true;

		internal override DisplayObject CreateDisplayObject()
		{
			return new Container();
		}

		public int numChildren
		{
			get { return _children.Count; }
		}

		public ScrollPane scrollPane
		{
			get { return _scrollPane; }
		}

		internal Vector2 contentOffset
		{
			get { return _scrollPane != null ? new Vector2(_scrollPane.posX, _scrollPane.posY) : Vector2.zero; }
		}

		public GObject AddChild(GObject child)
		{
			return AddChildAt(child, _children.Count);
		}

		/// <summary>
		/// An out-of-range index is clamped in this stub; FairyGUI's AddChildAt throws for an index
		/// below 0 or above the child count.
		/// </summary>
		public virtual GObject AddChildAt(GObject child, int index)
		{
			if (child._parent == this)
			{
				SetChildIndex(child, index);
				return child;
			}
			child.RemoveFromParent();
			child._parent = this;
			_children.Insert(ClampIndex(child, index, _children.Count), child);
			if (onStage)
				child.DispatchStage(true);
			return child;
		}

		/// <summary>Children with a sortingOrder stay above the others, ordered by it.</summary>
		int ClampIndex(GObject child, int index, int count)
		{
			int plain = 0;
			while (plain < count && _children[plain].sortingOrder == 0)
				plain++;
			if (child.sortingOrder == 0)
				return System.Math.Clamp(index, 0, plain);
			int i = plain;
			while (i < count && _children[i].sortingOrder <= child.sortingOrder)
				i++;
			return i;
		}

		internal void ChildSortingOrderChanged(GObject child)
		{
			_children.Remove(child);
			_children.Insert(ClampIndex(child, _children.Count, _children.Count), child);
		}

		public GObject RemoveChild(GObject child)
		{
			return RemoveChild(child, false);
		}

		public GObject RemoveChild(GObject child, bool dispose)
		{
			int index = _children.IndexOf(child);
			if (index != -1)
				RemoveChildAt(index, dispose);
			return child;
		}

		public GObject RemoveChildAt(int index)
		{
			return RemoveChildAt(index, false);
		}

		public virtual GObject RemoveChildAt(int index, bool dispose)
		{
			GObject child = _children[index];
			bool wasOnStage = onStage;
			_children.RemoveAt(index);
			child._parent = null;
			if (wasOnStage)
				child.DispatchStage(false);
			if (dispose)
				child.Dispose();
			return child;
		}

		public void RemoveChildren()
		{
			RemoveChildren(0, -1, false);
		}

		public void RemoveChildren(int beginIndex, int endIndex, bool dispose)
		{
			if (endIndex < 0 || endIndex >= _children.Count)
				endIndex = _children.Count - 1;
			for (int i = beginIndex; i <= endIndex; ++i)
				RemoveChildAt(beginIndex, dispose);
		}

		public GObject GetChildAt(int index)
		{
			return _children[index];
		}

		public GObject GetChild(string name)
		{
			foreach (GObject child in _children)
			{
				if (child.name == name)
					return child;
			}
			return null;
		}

		public int GetChildIndex(GObject child)
		{
			return _children.IndexOf(child);
		}

		/// <summary>
		/// A non-child is ignored in this stub; FairyGUI's SetChildIndex throws an
		/// ArgumentException.
		/// </summary>
		public void SetChildIndex(GObject child, int index)
		{
			int oldIndex = _children.IndexOf(child);
			if (oldIndex == -1)
				return;
			_children.RemoveAt(oldIndex);
			_children.Insert(ClampIndex(child, index, _children.Count), child);
		}

		public GObject[] GetChildren()
		{
			return _children.ToArray();
		}

		public Controller GetController(string name)
		{
			foreach (Controller c in _controllers)
			{
				if (c.name == name)
					return c;
			}
			return null;
		}

		public Controller GetControllerAt(int index)
		{
			return _controllers[index];
		}

		internal void AddController(Controller controller)
		{
			controller.parent = this;
			_controllers.Add(controller);
		}

		public Transition GetTransitionAt(int index)
		{
			return _transitions[index];
		}

		/// <summary>
		/// Does nothing in this stub; FairyGUI's marks the batching state for recalculation.
		/// </summary>
		public void InvalidateBatchingState()
		{
		}

		/// <summary>Builds controllers, children and transitions from the package item, then calls ConstructFromXML.</summary>
		public virtual void ConstructFromResource()
		{
			XML xml = packageItem.xml;
			SetSize(xml.GetAttributeFloat("width"), xml.GetAttributeFloat("height"));
			string[] arr = xml.GetAttributeArray("pivot");
			if (arr != null)
				SetPivot(ParseFloat(arr[0]), ParseFloat(arr[1]), xml.GetAttributeBool("anchor"));
			opaque = xml.GetAttributeBool("opaque", true);
			if (xml.GetAttribute("overflow") == "scroll")
				_scrollPane = new ScrollPane(this, true);

			foreach (XML cxml in xml.Elements())
			{
				switch (cxml.name)
				{
					case "controller":
						Controller controller = new Controller();
						controller.Setup(cxml);
						AddController(controller);
						break;
					case "transition":
						Transition transition = new Transition();
						transition.name = cxml.GetAttribute("name");
						transition.duration = cxml.GetAttributeFloat("duration", transition.duration);
						_transitions.Add(transition);
						break;
					case "child":
						GObject child = UIObjectFactory.CreateChild(packageItem.owner, cxml);
						child.Setup(cxml);
						string translated = UIPackage.GetString(packageItem, child.name);
						if (translated != null)
							child.text = translated;
						AddChild(child);
						break;
				}
			}

			int childIndex = 0;
			foreach (XML cxml in xml.Elements("child"))
			{
				string gear = cxml.GetAttribute("gear");
				if (gear != null)
				{
					GObject child = _children[childIndex];
					int colon = gear.IndexOf(':');
					child._gearController = GetController(gear.Substring(0, colon));
					child._gearPages = gear.Substring(colon + 1).Split(',');
				}
				childIndex++;
			}

			ConstructExtension(xml);
			ConstructFromXML(xml);
		}

		internal virtual void ConstructExtension(XML xml)
		{
		}

		public virtual void ConstructFromXML(XML xml)
		{
		}

		protected virtual void OnUpdate()
		{
		}

		internal void CallOnUpdate()
		{
			try
			{
				OnUpdate();
			}
			catch (System.Exception e)
			{
				Debug.LogError("FairyGUI: OnUpdate error: " + e);
			}
			for (int i = 0; i < _children.Count; i++)
			{
				GComponent com = _children[i] as GComponent;
				if (com != null && com.shown)
					com.CallOnUpdate();
			}
		}

		internal override void HitTestSelf(Vector2 pt, ref GObject result)
		{
			if (_scrollPane != null && (pt.x < 0 || pt.y < 0 || pt.x >= width || pt.y >= height))
				return;
			for (int i = _children.Count - 1; i >= 0; i--)
			{
				GObject child = _children[i];
				if (!child.shown || !child.touchable)
					continue;
				child.HitTestSelf(child.ParentToLocal(pt), ref result);
				if (result != null)
					return;
			}
			if (opaque)
				base.HitTestSelf(pt, ref result);
		}

		internal override void DispatchStage(bool added)
		{
			GObject[] children = _children.ToArray();
			base.DispatchStage(added);
			foreach (GObject child in children)
			{
				if (child._parent == this && child.onStage == added)
					child.DispatchStage(added);
			}
		}

		public override void Dispose()
		{
			if (isDisposed)
				return;
			foreach (Transition t in _transitions)
				t.Stop();
			foreach (GObject child in _children.ToArray())
				child.Dispose();
			base.Dispose();
		}
	}
}

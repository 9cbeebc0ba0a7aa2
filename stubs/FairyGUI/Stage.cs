// Stand-in for FairyGUI's Stage: takes the host's touches, hit-tests the UI tree and dispatches touch, click and drag events (no click once a touch moved past UIConfig.clickDragSensitivity).
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
	public class Stage : Container
	{
		static Stage _inst;

		GObject _focus;
		GObject _touchTarget;
		GObject _dragTarget;
		bool _touching;
		bool _dragging;
		bool _clickCancelled;
		Vector2 _beginPos;
		Vector2 _lastPos;

		public static Stage inst
		{
			get
			{
				if (_inst == null)
					_inst = new Stage();
				return _inst;
			}
		}

		Stage()
		{
			inputEvent = new InputEvent();
		}

		/// <summary>The last touch fed by the host, in stage (GRoot) coordinates.</summary>
		public InputEvent inputEvent { get; private set; }

		public Vector2 touchPosition
		{
			get { return inputEvent.position; }
		}

		public GObject focus
		{
			get { return _focus; }
			// Only the old object gets onFocusOut in this stub, and the new focus gets no focus-in
			// event.
			set
			{
				if (_focus == value)
					return;
				GObject old = _focus;
				_focus = value;
				if (old != null)
					old.onFocusOut.Call();
			}
		}

		public override int numChildren
		{
			// The count is fixed at 1, and GetChildAt returns GRoot's display object for any
			// index.
			get { return 1; }
		}

		public override DisplayObject GetChildAt(int index)
		{
			return GRoot.inst.displayObject;
		}

		/// <summary>The topmost visible, touchable object at the stage point, or null; nothing outside the stage.</summary>
		public GObject HitTest(float x, float y)
		{
			GObject result = null;
			if (x < 0 || y < 0 || x >= GRoot.inst.width || y >= GRoot.inst.height)
				return null;
			GRoot.inst.HitTestSelf(new Vector2(x, y), ref result);
			return result;
		}

		public void TouchBegin(float x, float y)
		{
			SetPosition(x, y);
			_touching = true;
			_dragging = false;
			_clickCancelled = false;
			_beginPos = _lastPos = touchPosition;
			_touchTarget = HitTest(x, y);

			GRoot.inst.ClosePopups(_touchTarget);
			if (_focus != null && !IsSelfOrAncestor(_focus, _touchTarget))
				focus = null;

			_dragTarget = _touchTarget;
			while (_dragTarget != null && !_dragTarget.draggable)
				_dragTarget = _dragTarget.parent;

			Bubble(_touchTarget, "onTouchBegin", null);
		}

		public void TouchMove(float x, float y)
		{
			if (!_touching)
				return;
			SetPosition(x, y);
			Vector2 pos = touchPosition;
			if (System.MathF.Abs(pos.x - _beginPos.x) > UIConfig.clickDragSensitivity || System.MathF.Abs(pos.y - _beginPos.y) > UIConfig.clickDragSensitivity)
				_clickCancelled = true;
			if (_dragTarget != null && !_dragTarget.isDisposed)
			{
				if (!_dragging)
				{
					float dx = pos.x - _beginPos.x;
					float dy = pos.y - _beginPos.y;
					// The drag starts on straight-line distance past
					// UIConfig.touchDragSensitivity, whereas FairyGUI tests each axis on its own;
					// the onDragStart call here also cannot cancel the drag the way preventing it
					// does in FairyGUI.
					if (System.MathF.Sqrt(dx * dx + dy * dy) > UIConfig.touchDragSensitivity)
					{
						_dragging = true;
						_dragTarget.onDragStart.Call();
					}
				}
				if (_dragging)
				{
					GComponent p = _dragTarget.parent;
					if (p != null)
						_dragTarget.xy += p.GlobalToLocal(pos) - p.GlobalToLocal(_lastPos);
					_dragTarget.onDragMove.Call();
				}
			}
			_lastPos = pos;
			Bubble(_touchTarget, "onTouchMove", null);
		}

		public void TouchEnd(float x, float y)
		{
			if (!_touching)
				return;
			SetPosition(x, y);
			_touching = false;
			Bubble(_touchTarget, "onTouchEnd", null);

			if (_dragging)
			{
				_dragging = false;
				if (!_dragTarget.isDisposed)
					_dragTarget.onDragEnd.Call();
			}
			else if (!_clickCancelled)
			{
				GObject endTarget = HitTest(x, y);
				GObject clickTarget = endTarget;
				while (clickTarget != null && !IsSelfOrAncestor(clickTarget, _touchTarget))
					clickTarget = clickTarget.parent;
				if (clickTarget != null || _touchTarget == null)
					Bubble(clickTarget, "onClick", null);
			}
			_touchTarget = null;
			_dragTarget = null;
		}

		void SetPosition(float x, float y)
		{
			inputEvent = new InputEvent();
			inputEvent.x = x;
			inputEvent.y = y;
		}

		static bool IsSelfOrAncestor(GObject ancestor, GObject obj)
		{
			while (obj != null)
			{
				if (obj == ancestor)
					return true;
				obj = obj.parent;
			}
			return false;
		}

		/// <summary>Capture phase from the root down, then bubbling from the target up to the stage.</summary>
		void Bubble(GObject target, string type, object data)
		{
			List<GObject> chain = new List<GObject>();
			for (GObject obj = target; obj != null; obj = obj.parent)
				chain.Add(obj);

			EventContext context = new EventContext();
			context.type = type;
			context.initiator = target;
			context.inputEvent = inputEvent;
			context.data = data;

			for (int i = chain.Count - 1; i >= 0; i--)
			{
				EventListener listener = chain[i].GetListener(type);
				if (listener != null)
					listener.InvokeCapture(context);
			}
			foreach (GObject obj in chain)
			{
				if (type == "onClick")
					obj.HandleClick();
				EventListener listener = obj.GetListener(type);
				if (listener != null)
					listener.InvokeBubble(context);
				if (type == "onClick" && obj.parent is GList)
					((GList)obj.parent).HandleItemClick(obj);
			}
			EventListener stageListener = null;
			switch (type)
			{
				case "onClick": stageListener = onClick; break;
				case "onTouchBegin": stageListener = onTouchBegin; break;
				case "onTouchMove": stageListener = onTouchMove; break;
				case "onTouchEnd": stageListener = onTouchEnd; break;
			}
			stageListener.InvokeCapture(context);
			stageListener.InvokeBubble(context);
		}
	}

	public class SwipeGesture : EventDispatcher
	{
		GObject _host;
		bool _started;
		EventListener _onBegin;
		EventListener _onMove;
		EventListener _onEnd;


		public SwipeGesture(GObject host)
		{
			_host = host;
			host.onTouchBegin.Add(__touchBegin);
		}

		public GObject host
		{
			get { return _host; }
		}

		public EventListener onBegin { get { return _onBegin ?? (_onBegin = new EventListener(this, "onSwipeBegin")); } }
		public EventListener onMove { get { return _onMove ?? (_onMove = new EventListener(this, "onSwipeMove")); } }
		public EventListener onEnd { get { return _onEnd ?? (_onEnd = new EventListener(this, "onSwipeEnd")); } }

		public void Dispose()
		{
			_host.onTouchBegin.Remove(__touchBegin);
			Stage.inst.onTouchMove.Remove(__touchMove);
			Stage.inst.onTouchEnd.Remove(__touchEnd);
		}

		void __touchBegin(EventContext context)
		{
			_started = false;
			Stage.inst.onTouchMove.Add(__touchMove);
			Stage.inst.onTouchEnd.Add(__touchEnd);
		}

		/// <summary>
		/// The first move after a touch begins starts the swipe, and no delta, position or velocity
		/// is worked out for onMove or onEnd, as FairyGUI's SwipeGesture does.
		/// </summary>
		void __touchMove(EventContext context)
		{
			if (!_started)
			{
				_started = true;
				onBegin.Call();
			}
			onMove.Call();
		}

		void __touchEnd(EventContext context)
		{
			Stage.inst.onTouchMove.Remove(__touchMove);
			Stage.inst.onTouchEnd.Remove(__touchEnd);
			if (_started)
			{
				_started = false;
				onEnd.Call();
			}
		}
	}
}

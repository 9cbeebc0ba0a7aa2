// Stand-in for FairyGUI's event system: dispatchers, listeners and event contexts (no input device).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
	public delegate void EventCallback0();
	public delegate void EventCallback1(EventContext context);

	/// <summary>
	/// EventDispatcher has no members in this stub; FairyGUI's provides AddEventListener,
	/// RemoveEventListener and DispatchEvent.
	/// </summary>
	public class EventDispatcher
	{
	}

	public class InputEvent
	{
		public float x;
		public float y;

		public Vector2 position
		{
			get { return new Vector2(x, y); }
		}
	}

	/// <summary>
	/// FairyGUI's EventContext also offers StopPropagation, PreventDefault and CaptureTouch, which
	/// this stub lacks.
	/// </summary>
	public class EventContext
	{
		public EventDispatcher sender { get; internal set; }
		public object initiator { get; internal set; }
		public InputEvent inputEvent { get; internal set; }
		public string type { get; internal set; }
		public object data;
	}

	public class EventListener
	{
		EventDispatcher _owner;
		string _type;
		List<Delegate> _callbacks = new List<Delegate>();
		List<EventCallback1> _captures = new List<EventCallback1>();

		public EventListener(EventDispatcher owner, string type)
		{
			_owner = owner;
			_type = type;
		}

		public void Add(EventCallback0 callback)
		{
			AddDelegate(callback);
		}

		public void Add(EventCallback1 callback)
		{
			AddDelegate(callback);
		}

		public void Remove(EventCallback0 callback)
		{
			_callbacks.Remove(callback);
		}

		public void Remove(EventCallback1 callback)
		{
			_callbacks.Remove(callback);
		}

		public void Set(EventCallback0 callback)
		{
			_callbacks.Clear();
			AddDelegate(callback);
		}

		public void Set(EventCallback1 callback)
		{
			_callbacks.Clear();
			AddDelegate(callback);
		}

		public void AddCapture(EventCallback1 callback)
		{
			if (callback != null && !_captures.Contains(callback))
				_captures.Add(callback);
		}

		public void RemoveCapture(EventCallback1 callback)
		{
			_captures.Remove(callback);
		}

		public void Clear()
		{
			_callbacks.Clear();
			_captures.Clear();
		}

		void AddDelegate(Delegate callback)
		{
			if (callback != null && !_callbacks.Contains(callback))
				_callbacks.Add(callback);
		}

		public void Call()
		{
			Call(null);
		}

		public void Call(object data)
		{
			EventContext context = new EventContext();
			context.sender = _owner;
			context.initiator = _owner;
			context.type = _type;
			context.data = data;
			context.inputEvent = Stage.inst.inputEvent;
			InvokeBubble(context);
		}

		internal void InvokeCapture(EventContext context)
		{
			if (_captures.Count == 0)
				return;
			context.sender = _owner;
			foreach (EventCallback1 callback in _captures.ToArray())
				callback(context);
		}

		internal void InvokeBubble(EventContext context)
		{
			if (_callbacks.Count == 0)
				return;
			context.sender = _owner;
			foreach (Delegate callback in _callbacks.ToArray())
			{
				EventCallback1 callback1 = callback as EventCallback1;
				if (callback1 != null)
					callback1(context);
				else
					((EventCallback0)callback)();
			}
		}
	}
}

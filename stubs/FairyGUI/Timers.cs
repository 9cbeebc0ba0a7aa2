// Stand-in for FairyGUI's Timers: interval, per-frame and call-later callbacks run from the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
	public delegate void TimerCallback(object param);

	public class Timers
	{
		class Item
		{
			public TimerCallback callback;
			public float interval;
			public int repeat;
			public object param;
			public float elapsed;
			public bool deleted;
		}

		static Timers _inst;

		List<Item> _items = new List<Item>();
		Dictionary<TimerCallback, Item> _lookup = new Dictionary<TimerCallback, Item>();

		public static Timers inst
		{
			get
			{
				if (_inst == null)
					_inst = new Timers();
				return _inst;
			}
		}

		Timers()
		{
			Engine.onFrame += Update;
		}

		/// <summary>Calls callback every interval seconds; repeat 0 repeats forever.</summary>
		public void Add(float interval, int repeat, TimerCallback callback)
		{
			Add(interval, repeat, callback, null);
		}

		public void Add(float interval, int repeat, TimerCallback callback, object callbackParam)
		{
			Item item;
			if (!_lookup.TryGetValue(callback, out item))
			{
				item = new Item();
				item.callback = callback;
				_lookup[callback] = item;
				_items.Add(item);
			}
			item.interval = interval;
			item.repeat = repeat;
			item.param = callbackParam;
			item.elapsed = 0;
			item.deleted = false;
		}

		/// <summary>Calls callback once, on the next frame.</summary>
		public void CallLater(TimerCallback callback)
		{
			Add(0.001f, 1, callback, null);
		}

		public void CallLater(TimerCallback callback, object callbackParam)
		{
			Add(0.001f, 1, callback, callbackParam);
		}

		public void AddUpdate(TimerCallback callback)
		{
			Add(0, 0, callback, null);
		}

		public void AddUpdate(TimerCallback callback, object callbackParam)
		{
			Add(0, 0, callback, callbackParam);
		}

		public bool Exists(TimerCallback callback)
		{
			return _lookup.ContainsKey(callback);
		}

		public void Remove(TimerCallback callback)
		{
			Item item;
			if (_lookup.TryGetValue(callback, out item))
			{
				item.deleted = true;
				_lookup.Remove(callback);
			}
		}

		void Update()
		{
			float dt = Time.unscaledDeltaTime;
			Item[] items = _items.ToArray();
			foreach (Item item in items)
			{
				if (item.deleted)
					continue;
				item.elapsed += dt;
				if (item.interval > 0)
				{
					if (item.elapsed < item.interval)
						continue;
					item.elapsed -= item.interval;
					if (item.elapsed >= item.interval)
						item.elapsed = 0;
				}
				if (item.repeat > 0)
				{
					item.repeat--;
					if (item.repeat == 0)
						Remove(item.callback);
				}
				// Every callback exception is caught and logged in this stub, whereas FairyGUI's
				// Timers lets it through unless catchCallbackExceptions is set.
				try
				{
					item.callback(item.param);
				}
				catch (Exception e)
				{
					Debug.LogError("FairyGUI: timer callback error: " + e);
				}
			}
			_items.RemoveAll(i => i.deleted);
		}
	}
}

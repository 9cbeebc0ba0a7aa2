// Stand-in for FairyGUI's GTween: linear float tweens advanced from the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
	public delegate void GTweenCallback();
	public delegate void GTweenCallback1(GTweener tweener);

	public static class GTween
	{
		public static bool catchCallbackExceptions;

		static List<GTweener> _active = new List<GTweener>();
		static TimerCallback _update = Update;

		public static GTweener To(float startValue, float endValue, float duration)
		{
			GTweener tweener = new GTweener(startValue, endValue, duration);
			_active.Add(tweener);
			Timers.inst.AddUpdate(_update);
			return tweener;
		}

		public static GTweener Delay(float delay)
		{
			return To(0, 0, 0).SetDelay(delay);
		}

		public static void Kill(object target)
		{
			foreach (GTweener tweener in _active.ToArray())
			{
				if (tweener.target == target)
					tweener.Kill();
			}
		}

		static void Update(object param)
		{
			float dt = Time.deltaTime;
			foreach (GTweener tweener in _active.ToArray())
			{
				if (!tweener.killed)
					tweener.Advance(dt);
			}
			_active.RemoveAll(t => t.killed);
			if (_active.Count == 0)
				Timers.inst.Remove(_update);
		}

		internal static void Invoke(Action action)
		{
			if (!catchCallbackExceptions)
			{
				action();
				return;
			}
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogWarning("FairyGUI: error in tween callback > " + e);
			}
		}
	}

	public class GTweener
	{
		float _start;
		float _end;
		float _duration;
		float _delay;
		float _elapsed;
		object _target;
		GTweenCallback _onComplete;
		GTweenCallback1 _onUpdate;
		internal bool killed;

		public float value;

		internal GTweener(float start, float end, float duration)
		{
			_start = start;
			_end = end;
			_duration = duration;
			value = start;
		}

		public object target
		{
			get { return _target; }
		}

		public GTweener SetTarget(object target)
		{
			_target = target;
			return this;
		}

		public GTweener SetDelay(float delay)
		{
			_delay = delay;
			return this;
		}

		public GTweener OnUpdate(GTweenCallback1 callback)
		{
			_onUpdate = callback;
			return this;
		}

		public GTweener OnComplete(GTweenCallback callback)
		{
			_onComplete = callback;
			return this;
		}

		/// <summary>
		/// Kill takes no complete flag in this stub, so a killed tween never jumps to its end value
		/// or runs OnComplete, which FairyGUI's Kill(true) does.
		/// </summary>
		public void Kill()
		{
			killed = true;
		}

		internal void Advance(float dt)
		{
			_elapsed += dt;
			if (_elapsed < _delay)
				return;
			float t = _duration > 0 ? System.Math.Min(1f, (_elapsed - _delay) / _duration) : 1;
			value = _start + (_end - _start) * t;
			if (_onUpdate != null)
				GTween.Invoke(() => _onUpdate(this));
			if (t >= 1 && !killed)
			{
				killed = true;
				if (_onComplete != null)
					GTween.Invoke(() => _onComplete());
			}
		}
	}
}

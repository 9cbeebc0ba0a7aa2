// Stand-in for FairyGUI's Transition: no timeline data, so a play lasts a nominal duration, firing its hooks spread over it in order.
//
// A play lasts `duration` seconds (the descriptor's <transition duration=".."/>, else a second), counted from the
// frame loop in unscaled time after its delay. With no timeline, the hooks set by SetHook fire in the order they were
// set, evenly spread: of n hooks the i-th (from 1) fires at duration * i / (n + 1). A play of several times repeats
// that; the completion callback runs at the end of the last time. Stop ends a play without its callback.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
	public delegate void PlayCompleteCallback();
	public delegate void TransitionHook();

	public class Transition
	{
		public string name;
		public bool invalidateBatchingEveryFrame;
		internal float duration = 1;

		List<string> _hookLabels = new List<string>();
		Dictionary<string, TransitionHook> _hooks = new Dictionary<string, TransitionHook>();
		Dictionary<string, object[]> _values = new Dictionary<string, object[]>();
		bool _playing;
		int _playId;
		int _times;
		float _elapsed;
		PlayCompleteCallback _onComplete;
		TimerCallback _tick;

		public Transition()
		{
			_tick = Tick;
		}

		public bool playing
		{
			get { return _playing; }
		}

		public void Play()
		{
			Play(1, 0, null);
		}

		public void Play(PlayCompleteCallback onComplete)
		{
			Play(1, 0, onComplete);
		}

		public void Play(int times, float delay, PlayCompleteCallback onComplete)
		{
			Stop();
			_playing = true;
			_playId++;
			_times = times;
			_elapsed = -delay;
			_onComplete = onComplete;
			Timers.inst.AddUpdate(_tick);
		}

		void Tick(object param)
		{
			int playId = _playId;
			float before = _elapsed;
			_elapsed += Time.unscaledDeltaTime;
			string[] labels = _hookLabels.ToArray();
			for (int i = 0; i < labels.Length; i++)
			{
				float at = duration * (i + 1) / (labels.Length + 1);
				TransitionHook hook;
				if (before < at && _elapsed >= at && _hooks.TryGetValue(labels[i], out hook))
				{
					hook();
					if (!_playing || playId != _playId)
						return;
				}
			}
			if (_elapsed < duration)
				return;
			if (_times > 0)
				_times--;
			if (_times == 0)
			{
				_playing = false;
				Timers.inst.Remove(_tick);
				PlayCompleteCallback callback = _onComplete;
				_onComplete = null;
				if (callback != null)
					callback();
			}
			else
				_elapsed = 0;
		}

		public void Stop()
		{
			_playing = false;
			_onComplete = null;
			Timers.inst.Remove(_tick);
		}

		public void SetHook(string label, TransitionHook callback)
		{
			if (!_hookLabels.Contains(label))
				_hookLabels.Add(label);
			_hooks[label] = callback;
		}

		public void ClearHooks()
		{
			_hookLabels.Clear();
			_hooks.Clear();
		}

		public void SetValue(string label, params object[] aParams)
		{
			_values[label] = aParams;
		}
	}
}

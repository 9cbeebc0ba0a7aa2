// Stand-in for FairyGUI's Transition: no timeline data, so a play fires its hooks in order and ends on the next frame.
using System.Collections.Generic;

namespace FairyGUI
{
	public delegate void PlayCompleteCallback();
	public delegate void TransitionHook();

	public class Transition
	{
		public string name;
		public bool invalidateBatchingEveryFrame;

		List<string> _hookLabels = new List<string>();
		Dictionary<string, TransitionHook> _hooks = new Dictionary<string, TransitionHook>();
		Dictionary<string, object[]> _values = new Dictionary<string, object[]>();
		bool _playing;
		int _playId;
		int _times;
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
			_onComplete = onComplete;
			if (delay > 0)
				Timers.inst.Add(delay, 1, StartAfterDelay);
			else
				Timers.inst.CallLater(_tick);
		}

		void StartAfterDelay(object param)
		{
			Timers.inst.CallLater(_tick);
		}

		void Tick(object param)
		{
			int playId = _playId;
			foreach (string label in _hookLabels.ToArray())
			{
				TransitionHook hook;
				if (_playing && playId == _playId && _hooks.TryGetValue(label, out hook))
					hook();
			}
			if (!_playing || playId != _playId)
				return;
			if (_times > 0)
				_times--;
			if (_times == 0)
			{
				_playing = false;
				PlayCompleteCallback callback = _onComplete;
				_onComplete = null;
				if (callback != null)
					callback();
			}
			else
				Timers.inst.CallLater(_tick);
		}

		public void Stop()
		{
			_playing = false;
			_onComplete = null;
			Timers.inst.Remove(_tick);
			Timers.inst.Remove(StartAfterDelay);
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

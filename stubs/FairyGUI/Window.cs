// Stand-in for FairyGUI's Window and IUISource: a component shown in GRoot that loads its UI sources, then inits and shows.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
	public delegate void UILoadCallback();

	public interface IUISource
	{
		string fileName { get; set; }
		bool loaded { get; }
		void Load(UILoadCallback callback);
	}

	public class Window : GComponent
	{
		GComponent _contentPane;
		GComponent _frame;
		List<IUISource> _uiSources = new List<IUISource>();
		bool _inited;
		bool _loading;

		public bool modal;

		public Window()
		{
			opaque = false;
			onAddedToStage.Add(__addedToStage);
			// Touching the window does not bring it to the front in this stub, which FairyGUI's
			// Window does by default.
			onRemovedFromStage.Add(__removedFromStage);
		}

		public void AddUISource(IUISource source)
		{
			_uiSources.Add(source);
		}

		public GComponent contentPane
		{
			get { return _contentPane; }
			set
			{
				if (_contentPane != value)
				{
					if (_contentPane != null)
						RemoveChild(_contentPane);
					_contentPane = value;
					if (_contentPane != null)
					{
						AddChildAt(_contentPane, 0);
						SetSize(_contentPane.width, _contentPane.height);
						// The frame's closeButton and dragArea are not wired up in this stub,
						// unlike FairyGUI, which binds them to Hide and window dragging.
						_frame = _contentPane.GetChild("frame") as GComponent;
					}
					else
						_frame = null;
				}
			}
		}

		public GComponent frame
		{
			get { return _frame; }
		}

		public bool isShowing
		{
			get { return parent != null; }
		}

		public void Show()
		{
			GRoot.inst.ShowWindow(this);
		}

		public void Hide()
		{
			if (isShowing)
				DoHideAnimation();
		}

		public void HideImmediately()
		{
			root.HideWindowImmediately(this);
		}

		/// <summary>Loads the UI sources that are not loaded yet, then runs OnInit.</summary>
		public void Init()
		{
			if (_inited || _loading)
				return;
			foreach (IUISource source in _uiSources)
			{
				if (!source.loaded)
				{
					_loading = true;
					source.Load(__uiLoadComplete);
				}
			}
			if (!_loading && !_inited)
				_init();
		}

		void __uiLoadComplete()
		{
			foreach (IUISource source in _uiSources)
			{
				if (!source.loaded)
					return;
			}
			if (!_loading)
				return;
			_loading = false;
			_init();
		}

		void _init()
		{
			_inited = true;
			OnInit();
			if (isShowing)
			{
				GRoot.inst.AdjustModalLayer();
				DoShowAnimation();
			}
		}

		protected virtual void OnInit()
		{
		}

		protected virtual void OnShown()
		{
		}

		protected virtual void OnHide()
		{
		}

		protected virtual void DoShowAnimation()
		{
			OnShown();
		}

		protected virtual void DoHideAnimation()
		{
			HideImmediately();
		}

		void __addedToStage()
		{
			if (!_inited)
				Init();
			else
				DoShowAnimation();
		}

		void __removedFromStage()
		{
			OnHide();
		}

		public override void Dispose()
		{
			if (parent != null)
				HideImmediately();
			base.Dispose();
		}
	}
}

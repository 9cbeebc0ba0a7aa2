// Stand-in for FairyGUI's display layer (DisplayObject, Container, NGraphics, NTexture, NAudioClip): state only, nothing rendered.
using UnityEngine;

namespace FairyGUI
{
	public struct Margin
	{
	}

	public class DisplayObject : EventDispatcher
	{
		public GObject gOwner;

		GameObject _gameObject;
		NGraphics _graphics;
		NGraphics _paintingGraphics;
		bool _disposed;
		EventListener _onClick;
		EventListener _onTouchBegin;
		EventListener _onTouchMove;
		EventListener _onTouchEnd;

		public EventListener onClick { get { return _onClick ?? (_onClick = new EventListener(this, "onClick")); } }
		public EventListener onTouchBegin { get { return _onTouchBegin ?? (_onTouchBegin = new EventListener(this, "onTouchBegin")); } }
		public EventListener onTouchMove { get { return _onTouchMove ?? (_onTouchMove = new EventListener(this, "onTouchMove")); } }
		public EventListener onTouchEnd { get { return _onTouchEnd ?? (_onTouchEnd = new EventListener(this, "onTouchEnd")); } }

		/// <summary>Created on first use, kept under the stage's object so scene changes do not destroy it.</summary>
		public GameObject gameObject
		{
			get
			{
				if (_gameObject == null)
				{
					_gameObject = new GameObject(gOwner != null ? gOwner.name : GetType().Name);
					if (this != Stage.inst)
						_gameObject.transform.SetParent(Stage.inst.gameObject.transform, false);
					else
						Object.DontDestroyOnLoad(_gameObject);
				}
				return _gameObject;
			}
		}

		public Transform cachedTransform
		{
			get { return gameObject.transform; }
		}

		public bool isDisposed
		{
			get { return _disposed; }
		}

		public NGraphics graphics
		{
			get { return _graphics ?? (_graphics = new NGraphics(this)); }
		}

		public NGraphics paintingGraphics
		{
			get { return _paintingGraphics; }
		}

		public float width
		{
			get { return gOwner != null ? gOwner.width : 0; }
		}

		public float height
		{
			get { return gOwner != null ? gOwner.height : 0; }
		}

		/// <summary>
		/// requestorId and extend are ignored in this stub; FairyGUI's records each requestor and
		/// enlarges the painted area by extend.
		/// </summary>
		public void EnterPaintingMode(int requestorId, Margin? extend)
		{
			if (_paintingGraphics == null)
			{
				_paintingGraphics = new NGraphics(this);
				_paintingGraphics.texture = new NTexture(new RenderTexture(System.Math.Max(1, (int)width), System.Math.Max(1, (int)height), 24));
			}
		}

		/// <summary>
		/// Painting mode ends at once here, whichever requestor leaves; FairyGUI's keeps it until
		/// every requestor has left.
		/// </summary>
		public void LeavePaintingMode(int requestorId)
		{
			_paintingGraphics = null;
		}

		public void Dispose()
		{
			_disposed = true;
			if (_gameObject != null)
			{
				Object.Destroy(_gameObject);
				_gameObject = null;
			}
		}
	}

	public class Container : DisplayObject
	{
		public virtual int numChildren
		{
			get
			{
				GComponent com = gOwner as GComponent;
				return com != null ? com.numChildren : 0;
			}
		}

		public virtual DisplayObject GetChildAt(int index)
		{
			return ((GComponent)gOwner).GetChildAt(index).displayObject;
		}
	}

	public class NGraphics
	{
		public static string sortingLayer = "Default";

		DisplayObject _owner;
		MeshRenderer _meshRenderer;

		public NTexture texture;

		public NGraphics(DisplayObject owner)
		{
			_owner = owner;
		}

		public MeshRenderer meshRenderer
		{
			get { return _meshRenderer ?? (_meshRenderer = _owner.gameObject.AddComponent<MeshRenderer>()); }
		}
	}

	public class NTexture
	{
		Texture _nativeTexture;

		public NTexture(Texture texture)
		{
			_nativeTexture = texture;
		}

		public Texture nativeTexture
		{
			get { return _nativeTexture; }
		}
	}

	public class NAudioClip
	{
		public AudioClip nativeClip;

		public NAudioClip(AudioClip audioClip)
		{
			nativeClip = audioClip;
		}
	}
}

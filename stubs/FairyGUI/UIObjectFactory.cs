// Stand-in for FairyGUI's UIObjectFactory: picks the class created for a package item, a descriptor child or a loader.
using System;
using System.Collections.Generic;
using FairyGUI.Utils;

namespace FairyGUI
{
	public static class UIObjectFactory
	{
		static Dictionary<string, Type> _extensions = new Dictionary<string, Type>();
		static Type _loaderType;

		/// <summary>url is "ui://" + package id + item id (or "ui://" + package name + "/" + item name).</summary>
		public static void SetPackageItemExtension(string url, Type type)
		{
			_extensions[url] = type;
		}

		public static void SetLoaderExtension(Type type)
		{
			_loaderType = type;
		}

		internal static GObject CreateFromItem(PackageItem item)
		{
			GObject obj = NewObject(item);
			obj.packageItem = item;
			obj.name = item.name;
			GComponent com = obj as GComponent;
			if (com != null)
				com.ConstructFromResource();
			else
				obj.SetSize(item.xml.GetAttributeFloat("width"), item.xml.GetAttributeFloat("height"));
			return obj;
		}

		static GObject NewObject(PackageItem item)
		{
			Type type;
			if (_extensions.TryGetValue("ui://" + item.owner.id + item.id, out type)
				|| _extensions.TryGetValue("ui://" + item.owner.name + "/" + item.name, out type))
				return (GObject)Activator.CreateInstance(type);
			switch (item.type)
			{
				case "image":
					return new GImage();
				case "movieclip":
					return new GMovieClip();
			}
			switch (item.extension)
			{
				case "Button":
					return new GButton();
				case "Label":
					return new GLabel();
				case "ProgressBar":
					return new GProgressBar();
				case "ComboBox":
					return new GComboBox();
				// Slider, ScrollBar and any other extension fall back to a plain GComponent here,
				// while FairyGUI builds GSlider and GScrollBar for those.
				default:
					return new GComponent();
			}
		}

		public static GObject NewObject(string kind)
		{
			switch (kind)
			{
				case "graph":
					return new GGraph();
				case "image":
					return new GImage();
				case "movieclip":
					return new GMovieClip();
				case "text":
					return new GTextField();
				case "richtext":
					return new GRichTextField();
				case "textinput":
					return new GTextInput();
				case "loader":
					return _loaderType != null ? (GObject)Activator.CreateInstance(_loaderType) : new GLoader();
				case "group":
					return new GGroup();
				case "list":
					return new GList();
				case "button":
					return new GButton();
				case "label":
					return new GLabel();
				case "progressbar":
					return new GProgressBar();
				case "combobox":
					return new GComboBox();
				case "component":
					return new GComponent();
			}
			throw new Exception("FairyGUI: unknown child kind: " + kind);
		}

		/// <summary>A descriptor child: built from its src item (this package's item id or a ui:// URL), else from its kind.</summary>
		internal static GObject CreateChild(UIPackage pkg, XML xml)
		{
			string src = xml.GetAttribute("src");
			if (src == null)
				return NewObject(xml.GetAttribute("kind"));
			PackageItem item = src.StartsWith("ui://") ? UIPackage.GetItemByURL(src) : pkg.GetItem(src);
			if (item == null)
				throw new Exception("FairyGUI: " + pkg.name + " has no item " + src);
			return CreateFromItem(item);
		}
	}
}

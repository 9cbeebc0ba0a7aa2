// Stand-in for FairyGUI's UIPackage: reads a package descriptor UI/<Package>.xml through Resources and builds objects from it.
//
// Descriptor format (one file per package, src/Resources/UI/<Package>.xml):
//   <package id="oo5yv8k9" name="SettingUI">            id and name as in the binders' URLs ("ui://" + id + item id)
//     <component id="l1yb0" name="SettingNode" width="900" height="1200"
//                extension="Button|Label|ProgressBar|ComboBox" (optional: the class when no binder registers one)
//                mode="Common|Check|Radio" (buttons)  dropdown="itemId" (combo boxes)  opaque="false"  overflow="scroll"
//                pivot="0.5,0.5" anchor="true">
//       <controller name="status" pages="ios,android" selected="0"/>
//       <child kind="graph|image|text|richtext|textinput|loader|movieclip|group|list|component|button|label|progressbar|combobox"
//              name="bg" src="itemId or ui://url (component children)" x= y= width= height= pivot="x,y" anchor="true"
//              scale="x,y" rotation= alpha= visible="false" touchable="false" grayed="true" text= icon= url= value= max=
//              gear="controllerName:page1,page2" (shown only on those pages of this component's controller)
//              selected="true" (buttons)  defaultItem="ui://url" layout="column|row|flow" lineGap= columnGap=
//              selectionMode="none" overflow="visible" (lists)/>
//       <transition name="ani" duration="0.5"/>     duration in seconds, optional (a second when not given)
//     </component>
//     <image id="..." name="..." width= height=/>   <movieclip id="..." name="..." width= height=/>
//   </package>
// Controllers, children and transitions are created in file order; GetChildAt/GetControllerAt/GetTransitionAt index them.
// A button's "button" controller shows "down" while selected, "up" otherwise; a combo box's dropdown holds a list named "list".
using System;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI.Utils;

namespace FairyGUI
{
	public class PackageItem
	{
		public UIPackage owner;
		public string id;
		public string name;
		public string type;
		public string extension;
		public XML xml;
	}

	public class UIPackage
	{
		static Dictionary<string, UIPackage> _packagesById = new Dictionary<string, UIPackage>();
		static Dictionary<string, UIPackage> _packagesByName = new Dictionary<string, UIPackage>();
		static Dictionary<string, string> _strings = new Dictionary<string, string>();

		Dictionary<string, PackageItem> _itemsById = new Dictionary<string, PackageItem>();
		Dictionary<string, PackageItem> _itemsByName = new Dictionary<string, PackageItem>();

		public string id { get; private set; }
		public string name { get; private set; }
		public string assetPath { get; private set; }

		/// <summary>Adds the package described by Resources "UI/" + name (a path with '/' is taken as is).</summary>
		public static UIPackage AddPackage(string assetPath)
		{
			string path = assetPath.Contains("/") ? assetPath : "UI/" + assetPath;
			foreach (UIPackage p in _packagesById.Values)
			{
				if (p.assetPath == path)
					return p;
			}
			TextAsset asset = Resources.Load<TextAsset>(path);
			if (asset == null)
				throw new Exception("FairyGUI: no package descriptor at Resources/" + path + ".xml");

			UIPackage pkg = new UIPackage();
			pkg.assetPath = path;
			XML xml = XML.Parse(asset.text);
			pkg.id = xml.GetAttribute("id");
			pkg.name = xml.GetAttribute("name");
			foreach (XML ixml in xml.Elements())
			{
				PackageItem item = new PackageItem();
				item.owner = pkg;
				item.type = ixml.name;
				item.id = ixml.GetAttribute("id");
				item.name = ixml.GetAttribute("name");
				item.extension = ixml.GetAttribute("extension");
				item.xml = ixml;
				pkg._itemsById[item.id] = item;
				pkg._itemsByName[item.name] = item;
			}
			_packagesById[pkg.id] = pkg;
			_packagesByName[pkg.name] = pkg;
			return pkg;
		}

		/// <summary>
		/// Translations: &lt;resources&gt;&lt;string name="componentItemId-childName"&gt;text&lt;/string&gt;...;
		/// a component made afterwards gives such a child that text.
		/// </summary>
		public static void SetStringsSource(XML source)
		{
			_strings.Clear();
			foreach (XML e in source.Elements("string"))
				_strings[e.GetAttribute("name")] = e.text;
		}

		internal static string GetString(PackageItem item, string childName)
		{
			string value;
			return _strings.TryGetValue(item.id + "-" + childName, out value) ? value : null;
		}

		public static void RemovePackage(string packageIdOrName)
		{
			UIPackage pkg = GetById(packageIdOrName) ?? GetByName(packageIdOrName);
			if (pkg != null)
			{
				_packagesById.Remove(pkg.id);
				_packagesByName.Remove(pkg.name);
			}
		}

		public static UIPackage GetById(string id)
		{
			UIPackage pkg;
			return _packagesById.TryGetValue(id, out pkg) ? pkg : null;
		}

		public static UIPackage GetByName(string name)
		{
			UIPackage pkg;
			return _packagesByName.TryGetValue(name, out pkg) ? pkg : null;
		}

		public static GObject CreateObject(string pkgName, string resName)
		{
			UIPackage pkg = GetByName(pkgName);
			if (pkg == null)
			{
				Debug.LogError("FairyGUI: package not added: " + pkgName);
				return null;
			}
			return pkg.CreateObject(resName);
		}

		public static GObject CreateObjectFromURL(string url)
		{
			PackageItem item = GetItemByURL(url);
			if (item == null)
			{
				Debug.LogError("FairyGUI: resource not found: " + url);
				return null;
			}
			return UIObjectFactory.CreateFromItem(item);
		}

		/// <summary>Accepts "ui://" + package id + item id or "ui://" + package name + "/" + item name.</summary>
		public static PackageItem GetItemByURL(string url)
		{
			if (url == null || !url.StartsWith("ui://"))
				return null;
			string rest = url.Substring(5);
			int slash = rest.IndexOf('/');
			if (slash != -1)
			{
				UIPackage pkg = GetByName(rest.Substring(0, slash));
				return pkg != null ? pkg.GetItemByName(rest.Substring(slash + 1)) : null;
			}
			foreach (UIPackage pkg in _packagesById.Values)
			{
				if (rest.StartsWith(pkg.id))
				{
					PackageItem item = pkg.GetItem(rest.Substring(pkg.id.Length));
					if (item != null)
						return item;
				}
			}
			return null;
		}

		public static string NormalizeURL(string url)
		{
			PackageItem item = GetItemByURL(url);
			return item != null ? "ui://" + item.owner.id + item.id : url;
		}

		public PackageItem GetItem(string itemId)
		{
			PackageItem item;
			return _itemsById.TryGetValue(itemId, out item) ? item : null;
		}

		public PackageItem GetItemByName(string resName)
		{
			PackageItem item;
			return _itemsByName.TryGetValue(resName, out item) ? item : null;
		}

		public GObject CreateObject(string resName)
		{
			PackageItem item = GetItemByName(resName);
			if (item == null)
			{
				Debug.LogError("FairyGUI: resource not found: " + resName + " in " + name);
				return null;
			}
			return UIObjectFactory.CreateFromItem(item);
		}
	}
}

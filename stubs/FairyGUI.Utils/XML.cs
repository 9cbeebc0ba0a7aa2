// Stand-in for FairyGUI's XML node: wraps one element of a UI package descriptor.
using System.Collections.Generic;
using System.Xml.Linq;

namespace FairyGUI.Utils
{
	public class XML
	{
		XElement _element;

		public XML(XElement element)
		{
			_element = element;
		}

		public static XML Parse(string text)
		{
			return new XML(XElement.Parse(text));
		}

		public string name
		{
			get { return _element.Name.LocalName; }
		}

		public string text
		{
			get { return _element.Value; }
		}

		public string GetAttribute(string attrName, string defValue = null)
		{
			XAttribute attr = _element.Attribute(attrName);
			return attr != null ? attr.Value : defValue;
		}

		public float GetAttributeFloat(string attrName, float defValue = 0)
		{
			string value = GetAttribute(attrName);
			return value != null ? float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : defValue;
		}

		public int GetAttributeInt(string attrName, int defValue = 0)
		{
			string value = GetAttribute(attrName);
			return value != null ? int.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : defValue;
		}

		public bool GetAttributeBool(string attrName, bool defValue = false)
		{
			string value = GetAttribute(attrName);
			return value != null ? value == "true" : defValue;
		}

		public string[] GetAttributeArray(string attrName)
		{
			string value = GetAttribute(attrName);
			return value != null ? value.Split(',') : null;
		}

		public List<XML> Elements(string selector = null)
		{
			List<XML> result = new List<XML>();
			foreach (XElement e in _element.Elements())
			{
				if (selector == null || e.Name.LocalName == selector)
					result.Add(new XML(e));
			}
			return result;
		}
	}
}

// Stand-in for FairyGUI's GProgressBar: value and max with a value tween, which setting the value stops.
using FairyGUI.Utils;

namespace FairyGUI
{
	public class GProgressBar : GComponent
	{
		double _max = 100;
		double _value;

		public double max
		{
			get { return _max; }
			set { _max = value; }
		}

		public double value
		{
			get { return _value; }
			set
			{
				if (_value != value)
				{
					GTween.Kill(this);
					_value = value;
				}
			}
		}

		public GTweener TweenValue(double value, float duration)
		{
			GTween.Kill(this);
			return GTween.To((float)_value, (float)value, duration).SetTarget(this).OnUpdate(t => _value = t.value);
		}

		internal override void Setup(XML xml)
		{
			base.Setup(xml);
			_max = xml.GetAttributeFloat("max", (float)_max);
			_value = xml.GetAttributeFloat("value", (float)_value);
		}
	}
}

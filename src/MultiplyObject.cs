/*
 * Three keyed aggregators over float, Int32 and Boolean values. Each keeps a dictionary of named
 * contributions, and every set stores or replaces one entry and then recomputes result from the
 * base value. Plus adds (OR for Boolean) and Multiply multiplies (AND for Boolean). Float and int
 * default to base 1 with Multiply, while Boolean defaults to false with Plus.
 */
using System;
using System.Collections.Generic;

public class MultiplyObjectByFloat
{
    /// <summary>
    /// Named contributions; each key holds one value, so setting a key again replaces its old
    /// value.
    /// </summary>
    Dictionary<string, float> _values;

    /// <summary>
    /// Recomputed on every set, so a direct write is undone by the next set.
    /// </summary>
    public float result;
    private float _baseValue;
    private Int32 _calculate;

    /*计算方式，5：加，6：乘*/
    public MultiplyObjectByFloat(float baseValue = 1, Int32 calculate = (Int32)CalculateType.Multiply)
    {
        _baseValue = baseValue;
        _calculate = calculate;
        _values = new Dictionary<string, float>();
        // Computed at construction, so result equals the base value before any set.
        this.reset();
    }

    public void set(string key, float value)
    {
        // Example with base 1 and Multiply: setting a to 2 and b to 3 gives 6; then setting a to 4
        // gives 12.
        _values[key] = value;
        this.reset();
    }

    void reset()
    {
        this.result = _baseValue;
        foreach (var item in _values)
        {
            // Any calculate value other than Plus or Multiply leaves result at the base value.
            if (_calculate == (Int32)CalculateType.Plus)
            {
                result += item.Value;
            }else if(_calculate == (Int32)CalculateType.Multiply)
            {
                // With Plus and the default base 1, contributions 2 and 3 give 6 rather than 5,
                // because the base is included.
                result *= item.Value;
            }
        }
    }
}

public class MultiplyObjectByInt
{
    Dictionary<string, Int32> _values;

    public Int32 result;
    private Int32 _baseValue;
    private Int32 _calculate;

    /*计算方式，5：加，6：乘*/
    public MultiplyObjectByInt(Int32 baseValue = 1, Int32 calculate = (Int32)CalculateType.Multiply)
    {
        _baseValue = baseValue;
        _calculate = calculate;
        _values = new Dictionary<string, Int32>();
        this.reset();
    }

    public void set(string key, Int32 value)
    {
        _values[key] = value;
        this.reset();

    }
    void reset()
    {
        this.result = _baseValue;
        foreach (var item in _values)
        {
            if (_calculate == (Int32)CalculateType.Plus)
            {
                // Outside a checked context, these Int32 operations wrap on overflow.
                result += item.Value;
            }
            else if (_calculate == (Int32)CalculateType.Multiply)
            {
                // Example: base 1 with values 2 and 5 gives 10; a single 0 makes the result 0.
                result *= item.Value;
            }
        }
    }
}

public class MultiplyObjectByBool
{
    Dictionary<string, Boolean> _values;

    public Boolean result;
    private Boolean _baseValue;
    private Int32 _calculate;

    /*计算方式，5：加，6：乘*/
    public MultiplyObjectByBool(Boolean baseValue = false, Int32 calculate = (Int32)CalculateType.Plus)
    {
        // Base false with Plus means result becomes true as soon as any key holds true.
        _baseValue = baseValue;
        _calculate = calculate;
        _values = new Dictionary<string, Boolean>();
        this.reset();
    }

    public void set(string key, Boolean value)
    {
        _values[key] = value;
        this.reset();
    }

    void reset()
    {
        this.result = _baseValue;
        foreach (var item in _values)
        {
            if (_calculate == (Int32)CalculateType.Plus)
            {
                // Plus acts as OR: base false with values false and true gives true.
                result = result || item.Value;
            }
            else if (_calculate == (Int32)CalculateType.Multiply)
            {
                // Multiply acts as AND: with a true base, result stays true only while every value
                // is true; a false base stays false.
                result = result && item.Value;
            }
        }
    }
}

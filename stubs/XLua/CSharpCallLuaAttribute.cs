// Stand-in for xLua's CSharpCallLua attribute (a marker only; no Lua runtime here).
using System;

namespace XLua
{
    public class CSharpCallLuaAttribute : Attribute
    {
    }
}

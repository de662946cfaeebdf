// Stand-in for XLua: the attributes the game puts on classes and delegates to mark them for Lua. They mark only.
using System;

namespace XLua
{
    [AttributeUsage(AttributeTargets.All)]
    public class LuaCallCSharpAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class CSharpCallLuaAttribute : Attribute
    {
    }
}

// Stands in for Neo.IronLua's LuaResult (the values a chunk returns), over a MoonSharp value.
using System;
using MoonSharp.Interpreter;

namespace Neo.IronLua
{
    public class LuaResult
    {
        private readonly DynValue _value;

        internal LuaResult(DynValue value)
        {
            _value = value;
        }

        /// <summary>
        /// The first value as Lua sees it: nil and false are false, everything else is true.
        /// </summary>
        public bool ToBoolean() => _value.CastToBool();

        /// <summary>
        /// The first value as a number (a numeric string counts), rounded to the nearest integer
        /// (halves to even).
        /// </summary>
        public int ToInt32() =>
            Convert.ToInt32(_value.CastToNumber() ?? throw new InvalidCastException($"Lua {_value.Type.ToLuaTypeString()} is not a number"));
    }
}

// Stands in for Neo.IronLua's LuaGlobal (a global environment), over a MoonSharp table.
using MoonSharp.Interpreter;

namespace Neo.IronLua
{
    public class LuaGlobal
    {
        internal readonly Table Table;

        internal LuaGlobal(Table table)
        {
            Table = table;
        }

        public LuaCompileOptions DefaultCompileOptions { get; } = new();

        /// <summary>
        /// Removes every global, the standard library too.
        /// </summary>
        public void Clear() => Table.Clear();
    }
}

// Stands in for Neo.IronLua's Lua (the NeoLua runtime), handing on to a MoonSharp interpreter.
using System;
using System.Collections.Generic;
using System.Linq;
using MoonSharp.Interpreter;

namespace Neo.IronLua
{
    /// <summary>
    /// One MoonSharp interpreter: the environments and chunks made here all belong to it.
    /// </summary>
    public class Lua : IDisposable
    {
        private readonly Script _script = new(CoreModules.Preset_SoftSandbox);

        /// <summary>
        /// A fresh global table holding the standard library.
        /// </summary>
        public LuaGlobal CreateEnvironment()
        {
            var table = new Table(_script);
            foreach (var pair in _script.Globals.Pairs)
            {
                table.Set(pair.Key, pair.Value);
            }

            return new LuaGlobal(table);
        }

        /// <summary>
        /// Compiles code once as a function of the environment and the named parameters, so that
        /// one chunk runs against any environment. Lua values are untyped: the parameter types are
        /// not enforced.
        /// </summary>
        public LuaChunk CompileChunk(string code, string name, LuaCompileOptions options, params KeyValuePair<string, Type>[] args)
        {
            // Kept on the code's first line, so that error lines match the given code.
            var parameters = string.Concat(args.Select(arg => ", " + arg.Key));
            var function = _script.LoadString($"local _ENV{parameters} = ...; {code}", null, name);

            return new LuaChunk(_script, function);
        }

        /// <summary>
        /// MoonSharp holds only managed memory, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

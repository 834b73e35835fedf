// Stands in for Neo.IronLua's LuaChunk (compiled code), over a MoonSharp function.
using System;
using MoonSharp.Interpreter;

namespace Neo.IronLua
{
    public class LuaChunk
    {
        private readonly Script _script;
        private readonly DynValue _function;

        internal LuaChunk(Script script, DynValue function)
        {
            _script = script;
            _function = function;
        }

        /// <summary>
        /// Runs against env with callArgs as the compiled parameters. CLR objects are exposed to
        /// Lua with their public members, which take both obj:Method() and obj.Method() calls.
        /// </summary>
        public LuaResult Run(LuaGlobal env, params object[] callArgs)
        {
            var args = new DynValue[callArgs.Length + 1];
            args[0] = DynValue.NewTable(env.Table);
            for (var i = 0; i < callArgs.Length; i++)
            {
                var type = callArgs[i]?.GetType();
                if (type != null && Type.GetTypeCode(type) == TypeCode.Object && !UserData.IsTypeRegistered(type))
                {
                    UserData.RegisterType(type);
                }

                args[i + 1] = DynValue.FromObject(_script, callArgs[i]);
            }

            return new LuaResult(_script.Call(_function, args).ToScalar());
        }
    }
}

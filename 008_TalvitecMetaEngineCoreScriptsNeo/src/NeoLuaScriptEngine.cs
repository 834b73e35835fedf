/*
 * Evaluates Lua expression sources against a context object, returning bool or int results. Each
 * distinct source text is compiled once as "return <source>" into a chunk taking one "this"
 * parameter, then cached. Every chunk runs in one global environment created with the engine.
 * Descriptors equal to the static "true" and "false" descriptors skip compilation for bool
 * evaluation. Dispose clears the cache and globals, then disposes the Lua runtime.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Neo.IronLua;

namespace Talvitec.Meta.Engine.Core.Scripts.NeoLua;

internal class NeoLuaScriptEngine : IScriptEngine
{
    private readonly Lua _lua;
    private readonly LuaGlobal _luaGlobal;
    /// <summary>
    /// Keyed by source text alone through ScriptDescriptorComparer, so descriptors with identical
    /// source share one chunk.
    /// </summary>
    private readonly Dictionary<ScriptDescriptor, LuaChunk> _expressions;

    public NeoLuaScriptEngine()
    {
        _lua = new Lua();
        _luaGlobal = _lua.CreateEnvironment();
        _expressions = new Dictionary<ScriptDescriptor, LuaChunk>(ScriptDescriptorComparer.Instance);
    }

    public bool EvalExpressionAsBool(ScriptDescriptor scriptDescriptor, object context)
    {
        if (scriptDescriptor.Equals(TrueConstant))
        {
            return true;
        }

        if (scriptDescriptor.Equals(FalseConstant))
        {
            return false;
        }

        // The context becomes the chunk's "this" argument, and the returned value is converted
        // with ToBoolean.
        return GetExpressionFunc(scriptDescriptor).Run(_luaGlobal, context).ToBoolean();
    }

    public int EvalExpressionAsInt(ScriptDescriptor scriptDescriptor, object context) =>
        GetExpressionFunc(scriptDescriptor).Run(_luaGlobal, context).ToInt32();

    public void Dispose()
    {
        _expressions.Clear();
        _luaGlobal.Clear();
        _lua.Dispose();
    }

    private LuaChunk GetExpressionFunc(ScriptDescriptor scriptDescriptor)
    {
        if (_expressions.TryGetValue(scriptDescriptor, out var function))
        {
            return function;
        }

        // The "return" prefix lets Run yield the expression's value; for example, "x > 1" compiles
        // as "return x > 1".
        LuaChunk compiledFunction = _lua
            .CompileChunk(
                $$"""
                  return {{scriptDescriptor.SourceCode}}
                  """,
                "expression",
                _luaGlobal.DefaultCompileOptions,
                [new KeyValuePair<string, Type>("this", typeof(object))]);

        _expressions[scriptDescriptor] = compiledFunction;

        return compiledFunction;
    }

    private static readonly ScriptDescriptor TrueConstant = new("true");
    private static readonly ScriptDescriptor FalseConstant = new("false");

    private class ScriptDescriptorComparer : IEqualityComparer<ScriptDescriptor>
    {
        public bool Equals(ScriptDescriptor x, ScriptDescriptor y) => x.SourceCode.Equals(y.SourceCode);

        public int GetHashCode(ScriptDescriptor obj) => obj.SourceCode?.GetHashCode() ?? 0;

        public static readonly ScriptDescriptorComparer Instance = new();
    }
}

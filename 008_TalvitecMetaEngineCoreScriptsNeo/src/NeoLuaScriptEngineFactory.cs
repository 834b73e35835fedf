/*
 * Creates a separate NeoLua engine with its own runtime and cache on each call.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Meta.Engine.Core.Scripts.NeoLua;

public class NeoLuaScriptEngineFactory : IScriptEngineFactory
{
    public IScriptEngine Create() => new NeoLuaScriptEngine();
}

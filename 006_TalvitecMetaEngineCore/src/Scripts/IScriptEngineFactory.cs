/*
 * Makes an IScriptEngine on each call to Create.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Meta.Engine.Core.Scripts
{
    public interface IScriptEngineFactory
    {
        IScriptEngine Create();
    }
}

// Stands in for Neo.IronLua's LuaCompileOptions. MoonSharp compiles one way, so no option is read.
namespace Neo.IronLua
{
    public class LuaCompileOptions
    {
    }
}

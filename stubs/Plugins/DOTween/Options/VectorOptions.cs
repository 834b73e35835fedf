// Stand-in for DG.Tweening.Plugins.Options.VectorOptions: the options of one kind of tweened value (none are used here).
namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions
    {
    }
}

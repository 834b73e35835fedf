// Stand-in for DG.Tweening.Core.DOGetter<T>: reads the value a tween drives.
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
}

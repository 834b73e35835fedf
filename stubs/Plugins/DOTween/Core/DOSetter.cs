// Stand-in for DG.Tweening.Core.DOSetter<T>: writes the value a tween drives.
namespace DG.Tweening.Core
{
    public delegate void DOSetter<in T>(T pNewValue);
}

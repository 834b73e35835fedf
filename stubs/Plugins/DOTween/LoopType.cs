// Stand-in for DG.Tweening.LoopType: how a looping tween starts its next loop.
namespace DG.Tweening
{
    public enum LoopType
    {
        /// <summary>Each loop starts again from the start value.</summary>
        Restart,
        /// <summary>Each loop plays backwards from where the last ended.</summary>
        Yoyo,
        /// <summary>Each loop goes on from where the last ended, by the same change.</summary>
        Incremental,
    }
}

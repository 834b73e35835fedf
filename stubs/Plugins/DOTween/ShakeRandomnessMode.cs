// Stand-in for DG.Tweening.ShakeRandomnessMode: how the directions of a shake are chosen.
namespace DG.Tweening
{
    public enum ShakeRandomnessMode
    {
        /// <summary>Fully random directions.</summary>
        Full,
        /// <summary>Directions that alternate, for a more even shake.</summary>
        Harmonic,
    }
}

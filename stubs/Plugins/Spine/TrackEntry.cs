// Stand-in for Spine.TrackEntry: one animation playing on a track; Complete fires each time it reaches its end.
namespace Spine
{
    public class TrackEntry
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Complete;

        private readonly bool _loop;
        private readonly float _animationEnd;
        private float _trackTime;
        private bool _completeRaised;

        public TrackEntry(bool loop, float animationEnd)
        {
            _loop = loop;
            _animationEnd = animationEnd;
        }

        public bool IsComplete => _trackTime >= _animationEnd;

        /// <summary>
        /// Adds the raw delta, whereas Spine first scales it by the entry's timeScale and waits out
        /// its delay.
        /// </summary>
        internal void Advance(float deltaTime)
        {
            _trackTime += deltaTime;
            if (!IsComplete || (_completeRaised && !_loop))
                return;
            _completeRaised = true;
            Complete?.Invoke(this);
            if (_loop && _animationEnd > 0f)
                _trackTime %= _animationEnd;
        }
    }
}

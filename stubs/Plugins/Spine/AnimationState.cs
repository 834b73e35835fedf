// Stand-in for Spine.AnimationState: the tracks of a skeleton, each playing one animation, advanced by Update. The
// skeleton art is blank here, so every animation is zero seconds long and completes on the next update.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        private readonly Dictionary<int, TrackEntry> _tracks = new Dictionary<int, TrackEntry>();

        public void ClearTrack(int trackIndex) => _tracks.Remove(trackIndex);

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(loop, 0f);
            _tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            var entry = new TrackEntry(false, mixDuration);
            _tracks[trackIndex] = entry;
            return entry;
        }

        public void Update(float deltaTime)
        {
            foreach (var entry in new List<TrackEntry>(_tracks.Values))
                entry.Advance(deltaTime);
        }
    }
}

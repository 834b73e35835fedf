/*
 * Base class for leveled progressions. It keeps the player-item bundle that holds their state,
 * plus the last level-up the player viewed, which is stored there as well.
 */
using System;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Progressions
{
    public abstract class BaseProgression
    {
        protected readonly LazyBundle BackedBundle;
        public abstract int Level { get; protected set; }

        protected BaseProgression(LazyBundle backedBundle)
        {
            BackedBundle = backedBundle;
        }

        public int LastViewedLevelUp
        {
            // Reads 0 when nothing has been stored yet.
            get => BackedBundle.GetAsInt(Keys.AccountProgression.Player.LastViewedLevelUp, 0);
            set
            {
                // Only 1..Level is accepted, so Level must already hold its new value before this
                // is set. The stored default of 0 can't be written back.
                if (value <= 0 || value > Level)
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        "Value should be greater than zero and less or equal to current level");
                BackedBundle[Keys.AccountProgression.Player.LastViewedLevelUp] = value;
            }
        }
    }
}

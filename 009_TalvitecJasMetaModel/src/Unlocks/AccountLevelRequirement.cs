/*
 * A requirement that is met once the account progression's level reaches a fixed value. Unlock
 * changes nothing: it returns quietly when the level is high enough and throws a
 * MetaEngineException otherwise.
 */
using Talvitec.Meta.Engine.Commons;
using Talvitec.Jas.Meta.Model.Progressions;

namespace Talvitec.Jas.Meta.Model.Unlocks
{
    public sealed class AccountLevelRequirement : IRequirement<AccountProgression>
    {
        public readonly int Value;

        public AccountLevelRequirement(int value)
        {
            Value = value;
        }

        public bool IsStatic => true;
        /// <summary>
        /// The requirement is locked while Level &lt; Value. With Value 5, it stays locked at level
        /// 4 and opens at level 5.
        /// </summary>
        public bool IsLocked(AccountProgression context) => context.Level < Value;

        public void Unlock(AccountProgression context)
        {
            if (!IsLocked(context)) return;
            throw new MetaEngineException($"Current account level ({context.Level}) is less than required ({Value})");
        }

        public void Accept(IRequirementVisitor visitor) => visitor.Visit(this);

        public T Accept<T>(IRequirementVisitor<T> visitor) => visitor.Visit(this);
    }
}

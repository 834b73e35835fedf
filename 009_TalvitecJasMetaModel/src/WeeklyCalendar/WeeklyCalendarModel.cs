/*
 * Tracks one player's progress through a calendar, keeping cycle start, streak, claimed count,
 * reward seed and a pending range of unclaimed days in the player's item bundle under the calendar
 * id. Update advances or breaks the streak from elapsed time frames, counts every frame up to
 * continuousUntil as reached, and moves days covered that way into the unclaimed range.
 * ClaimRewards grants days from the claimed count up to the streak, and ClaimContinuousRewards
 * grants and clears the unclaimed range. Reward rolls are seeded from the cycle seed plus the day
 * number, so a day always reopens the same way within a cycle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using MathNet.Numerics.Random;

namespace Talvitec.Jas.Meta.Model.WeeklyCalendar {
	public class PlayerWeeklyCalendar {
		readonly LazyBundle _backedBundle;
		public readonly WeeklyCalendarDescription Description;

		public PlayerWeeklyCalendar(Talvitec.Meta.Engine.Core.Engine.Model.Player player, WeeklyCalendarDescription description) {
			_backedBundle = new LazyBundle(player.Items, ItemId.ValueOf(description.Id));
			this.Description = description;
		}

		public string Id => Description.Id;

		/// <summary>
		/// Start of the frame after the last reached one: with StartedAt at 00:00, 24-hour frames
		/// and Streak 3, this is 00:00 three days later.
		/// </summary>
		public DateTime NextTimeFrameStartedAt => StartedAt + Description.TimeFrame * Streak;

		public int Streak {
			get => _backedBundle.FindAsInt(StreakKey).GetOrElse(1);
			private set => _backedBundle[StreakKey] = (BundleValue) value;
		}

		public int ClaimedStreak {
			get => _backedBundle.FindAsInt(ClaimedStreakKey).GetOrElse(0);
			internal set => _backedBundle[ClaimedStreakKey] = (BundleValue) value;
		}

		public bool HasAvailableRewards => Streak - ClaimedStreak > 0;

		public void Update(DateTime now, DateTime continuousUntil) {
			if (Description.Entries.Count == 0) {
				return;
			}

			// With no stored start, the calendar begins now at day 1; its next frame then lies one
			// frame ahead, so with a positive frame the check below returns before the unset at is
			// used.
			if (!_backedBundle.FindAsDateTime(StartedAtKey).TryGet(out DateTime at)) {
				Reset(now, 1, 0);
			}

			DateTime nextTimeFrameStartedAt = NextTimeFrameStartedAt;
			int streak = Streak;

			if (now < nextTimeFrameStartedAt) {
				return;
			}

			int continuousStreak = 0;

			// Frames from at to continuousUntil, capped at now, count as reached: at day 0 00:00,
			// 24-hour frames and continuousUntil at day 2 12:00 give continuousStreak 3, and the
			// streak becomes at least 3.
			if (continuousUntil > at) {
				continuousUntil = continuousUntil > now ? now : continuousUntil;
				continuousStreak = (int) ((continuousUntil - at) / Description.TimeFrame) + 1;
				streak = Math.Max(streak, continuousStreak);
			}

			// actualStreak is the 1-based frame holding now; being exactly one frame past the
			// streak extends it.
			int actualStreak = (int) ((now - at) / Description.TimeFrame) + 1;

			if (actualStreak - streak == 1) {
				streak++;
			}

			int claimed = ClaimedStreak;

			// Two or more frames past the streak breaks it: continuous days after the claimed ones
			// are saved as unclaimed and a cycle starts now. With 7 entries, claimed 2,
			// continuousStreak 4 and actualStreak 6, offset is 2 and count 2, so days 3 and 4 stay
			// collectable.
			if (actualStreak - streak > 1) {
				int unclaimedOffset = Math.Max(actualStreak - Description.Entries.Count, 0);
				unclaimedOffset = Math.Max(unclaimedOffset, claimed);
				int unclaimedCount = Math.Max(continuousStreak - unclaimedOffset, 0);

				if (unclaimedCount > 0) {
					SetUnclaimedRewards(unclaimedOffset, unclaimedCount);
				}

				Reset(now, 1, 0);
				return;
			}

			// The streak passed the last entry, so a new cycle starts on the frame boundary that
			// makes now day newStreak: with 7 entries and actualStreak 10, newStreak is 3 and the
			// cycle restarts at frame 8.
			if (streak > Description.Entries.Count) {
				int newStreak = (actualStreak - 1) % Description.Entries.Count + 1;
				int unclaimedOffset = Math.Max(actualStreak - Description.Entries.Count, 0);
				unclaimedOffset = Math.Max(unclaimedOffset, claimed);
				int unclaimedCount = Math.Max(continuousStreak - unclaimedOffset, 0);
				int newClaimed = 0;

				if (unclaimedCount > 0) {
					// Unclaimed indices wrap modulo the entry count, so continuous days inside the
					// new cycle are already in the range and are marked claimed to avoid a second
					// grant: with continuousStreak 9 in the example, offset 3 and count 6 cover
					// days 4 to 7, 1 and 2, and newClaimed is 2.
					if (continuousStreak < actualStreak) {
						newClaimed = Math.Max(newStreak - (actualStreak - continuousStreak), 0);
					}
					else {
						// When continuity reaches now, the new cycle's days so far are left to
						// ClaimRewards and removed from the count.
						unclaimedCount -= newStreak;
					}

					SetUnclaimedRewards(unclaimedOffset, unclaimedCount);
				}

				Reset(at + Description.TimeFrame * (actualStreak - newStreak), newStreak, newClaimed);
				return;
			}

			Streak = streak;

			// Continuous days past the claimed ones but short of the streak move to the unclaimed
			// range, leaving only later days to ClaimRewards.
			if (continuousStreak > claimed && continuousStreak < streak) {
				SetUnclaimedRewards(claimed, continuousStreak - claimed);
				ClaimedStreak = continuousStreak;
			}
		}

		/// <summary>
		/// Grants each day from ClaimedStreak+1 through Streak, seeding each generator with
		/// BaseSeed plus its day number, and throws when none is available.
		/// </summary>
		public void ClaimRewards(JasPlayer jasPlayer) {
			int streak = Streak;
			int claimed = ClaimedStreak;

			if (streak - claimed <= 0) {
				throw new InvalidOperationException(
					$"There are no available rewards in weekly calendar: streak={streak}, claimed={claimed}");
			}

			for (; claimed < streak; claimed++) {
				WeeklyCalendarDescription.Entry entry = Description.Entries[claimed];
				Xorshift random = new Xorshift(BaseSeed + claimed + 1);
				DefaultRewardsGranter granter = new DefaultRewardsGranter(jasPlayer,
					RewardGrantReason.WeeklyCalendar(claimed + 1),
					Analytics.RewardSource.WeeklyCalendar(Id, claimed + 1));
				granter.Grant(entry.Reward, random);
			}

			ClaimedStreak = claimed;
		}

		[ContractAnnotation("jasPlayer: null => stop")]
		public void ClaimContinuousRewards(JasPlayer jasPlayer) {
			bool anyClaimed = false;

			foreach (var reward in GetUnclaimedRewards()) {
				int day = reward.DayNumber;
				Xorshift random = new Xorshift(BaseSeed + day);
				DefaultRewardsGranter granter = new DefaultRewardsGranter(jasPlayer, RewardGrantReason.WeeklyCalendar(day), Analytics.RewardSource.WeeklyCalendar(Id, day));
				granter.Grant(reward.Reward, random);
				anyClaimed = true;
			}

			if (!anyClaimed) {
				throw new InvalidOperationException("There are no unclaimed rewards");
			}

			RemoveUnclaimedRewards();
		}

		public Maybe<RewardsContainer> GetCurrentRewardContainer() {
			if (ClaimedStreak >= Description.Entries.Count) {
				return Maybe<RewardsContainer>.None;
			}

			return Maybe.Some<RewardsContainer>(Description.Entries[ClaimedStreak].Reward);
		}

		public IEnumerable<IRewardThing> GetLastClaimedRewards() {
			int claimed = ClaimedStreak;

			if (claimed <= 0) {
				throw new InvalidOperationException("There are no claimed rewards in weekly calendar");
			}

			// Same seed as ClaimRewards used for this day, so the reopened rewards match what was
			// granted.
			WeeklyCalendarDescription.Entry entry = Description.Entries[claimed - 1];
			Xorshift random = new Xorshift(BaseSeed + claimed);

			return entry.Reward.Open(random);
		}

		public IEnumerable<UnclaimedReward> GetUnclaimedRewards() {
			int count = _backedBundle.FindAsInt(UnclaimedRewardsCount).GetOrElse(0);

			if (count <= 0) {
				yield break;
			}

			int offset = _backedBundle[UnclaimedRewardsOffset].AsInt();

			for (int i = 0; i < count; i++) {
				// Indices wrap: offset 5, count 4 and 7 entries give days 6, 7, 1 and 2.
				int index = (offset + i) % Description.Entries.Count;
				yield return new UnclaimedReward(index + 1, Description.Entries[index].Reward);
			}
		}

		public int BaseSeed {
			get => _backedBundle.FindAsInt(SeedKey).GetOrElse(1);
			private set => _backedBundle[SeedKey] = (BundleValue) value;
		}

		internal DateTime StartedAt {
			get => _backedBundle.FindAsDateTime(StartedAtKey).GetOrElse(DateTime.MinValue);
			set => _backedBundle[StartedAtKey] = (BundleValue) value;
		}

		void Reset(DateTime now, int streak, int claimed) {
			StartedAt = now;
			Streak = streak;
			ClaimedStreak = claimed;
			// A fresh seed per reset makes rolls differ between cycles.
			BaseSeed = RandomSeed.Guid();
		}

		void SetUnclaimedRewards(int offset, int count) {
			// The cap keeps any day from appearing twice; a pending range set earlier is
			// overwritten.
			if (count > Description.Entries.Count) {
				count = Description.Entries.Count;
			}

			_backedBundle[UnclaimedRewardsOffset] = (BundleValue)offset;
			_backedBundle[UnclaimedRewardsCount] = (BundleValue)count;
		}

		void RemoveUnclaimedRewards() {
			_backedBundle.Remove(UnclaimedRewardsOffset);
			_backedBundle.Remove(UnclaimedRewardsCount);
		}

		/// <summary>
		/// These names persist in the player's item bundle, so renaming one loses stored progress.
		/// </summary>
		static readonly BundleKey StartedAtKey = "started_at";
		static readonly BundleKey StreakKey = "streak";
		static readonly BundleKey ClaimedStreakKey = "claimed_streak";
		static readonly BundleKey SeedKey = "seed";
		static readonly BundleKey UnclaimedRewardsOffset = "u_offset";
		static readonly BundleKey UnclaimedRewardsCount = "u_count";
	}

	/// <summary>
	/// One pending day: its 1-based number in the cycle and its reward container.
	/// </summary>
	public readonly struct UnclaimedReward {
		public readonly int DayNumber;
		public readonly RewardsContainer Reward;

		public UnclaimedReward(int dayNumber, RewardsContainer reward) {
			DayNumber = dayNumber;
			Reward = reward;
		}
	}
}

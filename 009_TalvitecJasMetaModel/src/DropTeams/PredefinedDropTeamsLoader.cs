/*
 * Builds a case-insensitive lookup of predefined bot drop teams from the game config's blueprints.
 * LoadDropTeams walks every faction, finds blueprints tagged both as bot and with that faction's
 * tag, and turns each one into a PredefinedDropTeam. The private helpers read that blueprint's
 * bundle fields: optional settings fall back to defaults, while members and their weapons are read
 * as nested bundles keyed by slot number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Meta.Model.Utils;

namespace Talvitec.Jas.Meta.Model.DropTeams
{
	public static class PredefinedDropTeamsLoader
	{
		public static IReadOnlyDictionary<string, PredefinedDropTeam> LoadDropTeams(GameConfig source)
		{
			var dropTeams = new List<PredefinedDropTeam>();
			foreach (var faction in Faction.All)
			{
				var factionDropTeams = source.Blueprints.FindByTags(Tags.Bot, faction.Tag);
				foreach (var factionDropTeam in factionDropTeams)
				{
					dropTeams.Add(CreatePredefinedDropTeam(faction, factionDropTeam));
				}
			}

			// ToDictionary throws if two teams share a name, and with OrdinalIgnoreCase, names
			// differing only in letter case count as the same name.
			return dropTeams.ToDictionary(dropTeam => dropTeam.Name, StringComparer.OrdinalIgnoreCase);
		}

		private static PredefinedDropTeam CreatePredefinedDropTeam(Faction faction, Blueprint dropTeamBlueprint)
		{
			var members = MatchedPlayerDropTeam.Create(EnumerateMembers(dropTeamBlueprint));

			// When the key is absent, the team defaults to false.
			var custom = dropTeamBlueprint.Find(PredefinedDropTeamKeys.DropTeamUseInMatchMaking)
				.Map(value => value.AsBool())
				.GetOrElse(false);

			// Each bound is read separately, so a blueprint may set only a lower bound, only an
			// upper bound, both or neither.
			var availableFromFactionLevel = CreateInterval(
				dropTeamBlueprint,
				PredefinedDropTeamKeys.DropTeamAvailableFromFactionLevel,
				PredefinedDropTeamKeys.DropTeamAvailableToFactionLevel);

			var availableFromBattle = CreateInterval(
				dropTeamBlueprint,
				PredefinedDropTeamKeys.DropTeamAvailableFromBattle,
				PredefinedDropTeamKeys.DropTeamAvailableToBattle);

			// Example: "aggressive; , flank|" splits into "aggressive", " " and " flank". The
			// empty piece is dropped by the split and the blank one by the filter, and trimming
			// leaves ["aggressive", "flank"].
			var botBehaviour = dropTeamBlueprint.Find(PredefinedDropTeamKeys.DropTeamBotBehaviour)
				.Map(value => value
					.AsString()
					.Split(new[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries)
					.Where(str => !string.IsNullOrWhiteSpace(str))
					.Select(str => str.Trim())
					.ToArray())
				.GetOrElse(Array.Empty<string>());

			var customData = dropTeamBlueprint.Find(PredefinedDropTeamKeys.DropTeamCustomData)
				.Map(value => value.AsBundleSnapshot())
				.GetOrElse(() => BundleSnapshot.Empty);

			return new PredefinedDropTeam(
				dropTeamBlueprint.Id.Value,
				faction,
				custom,
				availableFromFactionLevel,
				availableFromBattle,
				members,
				botBehaviour,
				dropTeamBlueprint.FindAsFloat(PredefinedDropTeamKeys.DropTeamBotHealthModifier),
				dropTeamBlueprint.FindAsFloat(PredefinedDropTeamKeys.DropTeamBotDamageModifier),
				customData);
		}

		private static IEnumerable<(SlotNumber, MatchedPlayerDropTeamMember)> EnumerateMembers(
			Blueprint dropTeamBlueprint)
		{
			var members = dropTeamBlueprint[PredefinedDropTeamKeys.Members].AsBundleSnapshot();
			// Each entry maps an integer slot key to a nested bundle describing one member.
			foreach (var (memberSlot, memberData) in members)
			{
				yield return (
					SlotNumber.ValueOf(memberSlot.AsInt()),
					CreateMember(memberData.AsBundleSnapshot()));
			}
		}

		private static MatchedPlayerDropTeamMember CreateMember(BundleSnapshot memberData)
		{
			// Bot characters always get no item, the fixed value 1 and an empty pair list,
			// whatever the blueprint holds.
			var character = MatchedPlayerDropTeamCharacter.Create(
				BlueprintId.ValueOf(memberData[PredefinedDropTeamKeys.MemberCharacter].AsString()),
				Keys.Items.None,
				1,
				Enumerable.Empty<(int, int)>());

			var weapons = EnumerateWeapons(memberData[PredefinedDropTeamKeys.MemberWeapons].AsBundleSnapshot());
			return MatchedPlayerDropTeamMember.Create(
				character,
				weapons.ToDictionary(weapon => weapon.Item1, weapon => weapon.Item2));
		}

		private static IEnumerable<(SlotNumber, MatchedPlayerDropTeamWeapon)> EnumerateWeapons(
			BundleSnapshot memberWeapons)
		{
			// Each entry maps an integer slot key to a weapon blueprint id stored as a string.
			foreach (var (weaponSlot, weaponId) in memberWeapons)
			{
				var weapon = MatchedPlayerDropTeamWeapon.Create(
					BlueprintId.ValueOf(weaponId.AsString()),
					1,
					Enumerable.Empty<(int, int)>());

				yield return (
					SlotNumber.ValueOf(weaponSlot.AsInt()),
					weapon);
			}
		}

		private static Interval<int> CreateInterval(Blueprint blueprint, BundleKey fromKey, BundleKey toKey)
		{
			int ToInt(BundleValue value) => value.AsInt();

			var from = blueprint.Find(fromKey).Map(ToInt);
			var to = blueprint.Find(toKey).Map(ToInt);
			return new Interval<int>(@from, to);
		}
	}
}

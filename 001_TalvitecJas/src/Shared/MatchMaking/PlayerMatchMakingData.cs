/*
 * Holds the data a player sends into matchmaking as typed properties over one bundle: client and
 * config versions, an optional map and mode, preferred regions, round-trip time per region, name,
 * drop team, counters, an optional league division and optional squad membership. The Mutable and
 * Readonly factories map to the Bundle and snapshot constructors, so only the Bundle-backed form
 * accepts writes. Keys that must be present are read with Get. Optional keys go through Find, and
 * they either default (0, empty list) or come back as Maybe. An optional setter given None removes
 * its key.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace Talvitec.Jas.Shared.MatchMaking {
    public class PlayerMatchMakingData : Shared.Meta.StrongBundle {
        public static readonly BundleKey PlayerClientVersionKey = BundleKey.ValueOf("cv");
        public static readonly BundleKey PlayerMapKey = BundleKey.ValueOf("map");
        public static readonly BundleKey PlayerModeKey = BundleKey.ValueOf("mode");
        public static readonly BundleKey GeoRegionsKey = BundleKey.ValueOf("regions");
        public static readonly BundleKey RoundTripTimeKey = BundleKey.ValueOf("rtt");
        public static readonly BundleKey PlayerNameKey = BundleKey.ValueOf("name");

        public static readonly BundleKey AvailableDropTeamsKey = BundleKey.ValueOf("dtfb");
        public static readonly BundleKey GameConfigVersionKey = (BundleKey)"gcv";
        public static readonly BundleKey DropTeamKey = BundleKey.ValueOf("dt");
        public static readonly BundleKey PlayerFactionLevelKey = (BundleKey)"FLVL";
        public static readonly BundleKey PlayerBattlesCountKey = (BundleKey)"BCNT";
        public static readonly BundleKey PlayerLeagueDivisionIndexKey = (BundleKey)"LDVSN";
        public static readonly BundleKey PlayerWaitingTimeKey = (BundleKey)"MMWT";

        public static readonly BundleKey SquadIdKey = BundleKey.ValueOf("squad_id");
        public static readonly BundleKey SquadMembersCountKey = BundleKey.ValueOf("squad_members_cnt");
      
        
        /// <summary>
        /// These factories do the same as the public constructors; they only make the choice of
        /// writable or read-only form explicit.
        /// </summary>
        public static PlayerMatchMakingData Mutable(Bundle bundle) => new PlayerMatchMakingData(bundle);
        public static PlayerMatchMakingData Readonly(BundleSnapshot snapshot) => new PlayerMatchMakingData(snapshot);


        public PlayerMatchMakingData(Bundle bundle) : base(bundle) {
        }

        public PlayerMatchMakingData(BundleSnapshot bundle) : base(bundle) {
        }

      
        public string ClientVersion {
            get => Get(PlayerClientVersionKey).AsString();
            set => Set(PlayerClientVersionKey, value);
        }

        public Version GameConfigVersion {
            get => new Version(Get(GameConfigVersionKey).AsInt());
            set => Set(GameConfigVersionKey, value.Value);
        }

        /// <summary>
        /// Setting None removes the map key, so Map and MapOpt then both return None.
        /// </summary>
        public Maybe<string> Map {
            get => Find(PlayerMapKey).Map(value => value.AsString());
            set => Set(PlayerMapKey,  value.Map(str => (BundleValue)str));
        }

        /// <summary>
        /// This reads the same key as the Map getter and is a read-only alias of it.
        /// </summary>
        public Maybe<string> MapOpt => Find(PlayerMapKey).Map(v => v.AsString());

        public Maybe<string> Mode {
            get => Find(PlayerModeKey).Map(value => value.AsString());
            set => Set(PlayerModeKey,  value.Map(str => (BundleValue)str));
        }

        /// <summary>
        /// A missing key reads as an empty array, never null, so callers can enumerate without
        /// checks.
        /// </summary>
        public IReadOnlyList<string> PreferredGeoRegions {
            get => Find(GeoRegionsKey).Map(value => value.AsStringList()).GetOrElse(Array.Empty<string>());
            set => Set(GeoRegionsKey, value.ToBundleValue());
        }

        /// <summary>
        /// Round-trip times are stored as a nested snapshot that maps each region name to an int.
        /// </summary>
        public IReadOnlyDictionary<string, int> Rtt {
            get {
                // When the key is absent, an empty dictionary is returned rather than None.
                if (!Find(RoundTripTimeKey).Map(v => v.AsBundleSnapshot()).TryGet(out BundleSnapshot value))
                    return new Dictionary<string, int>(0);
                // Each read builds a fresh dictionary from the snapshot, so changes to the result
                // never reach the bundle; for example, a snapshot {"eu": 40, "us": 120} yields two
                // entries.
                Dictionary<string, int> dictionary = new Dictionary<string, int>(value.EntriesCount);
                foreach (var (key, rtt) in value)
                    dictionary[key.AsString()] = rtt.AsInt();

                return dictionary;
            }
            // The setter builds a new Bundle from the given pairs and stores its snapshot, which
            // replaces any earlier map as a whole; a null argument fails in the foreach.
            set {
                var bundle = new Bundle();
                foreach (var (region, rtt) in value)
                    bundle[region] = rtt;
                Set(RoundTripTimeKey, bundle.CreateSnapshot());
            }
        }

        public string PlayerName {
            get => Get(PlayerNameKey).AsString();
            set => Set(PlayerNameKey, value);
        }

        public MatchedPlayerDropTeam DropTeam {
            get => MatchedPlayerDropTeam.Restore(Get(DropTeamKey).AsBundleSnapshot());
            set => Set(DropTeamKey, value.Data);
        }

        /// <summary>
        /// A missing count reads as 0, so an absent value and a stored zero look the same to
        /// callers.
        /// </summary>
        public int BattlesCount {
            get => Find(PlayerBattlesCountKey).Map(cnt => cnt.AsInt()).GetOrElse(0);
            set => Set(PlayerBattlesCountKey, value);
        }

        public int FactionLevel {
            get => Find(PlayerFactionLevelKey).Map(lvl => lvl.AsInt()).GetOrElse(0);
            set => Set(PlayerFactionLevelKey, value);
        }

        /// <summary>
        /// As with the counters above, a missing value reads as 0.
        /// </summary>
        public int WaitingTimeSeconds {
            get => Find(PlayerWaitingTimeKey).Map(value => value.AsInt()).GetOrElse(0);
            set => Set(PlayerWaitingTimeKey, value);
        }

        /// <summary>
        /// Setting None removes the key; on a read-only instance, Remove throws just as Set does.
        /// </summary>
        public Maybe<int> DivisionIndex {
            get => Find(PlayerLeagueDivisionIndexKey).Map(divisionIndex => divisionIndex.AsInt());
            set {
                if (value.TryGet(out int divisionIndex))
                    Set(PlayerLeagueDivisionIndexKey, divisionIndex);
                else Remove(PlayerLeagueDivisionIndexKey);
            }
        }

        /// <summary>
        /// Presence is decided by the squad id key alone, and the member count is then read with
        /// Get, so the two keys are only meaningful together.
        /// </summary>
        public Maybe<SquadData> SquadData {
            get => Find(SquadIdKey).Map(squadId =>
                new SquadData(squadId.AsString(), Get(SquadMembersCountKey).AsInt()));
            // For example, SquadData("abc", 3) writes both keys, and None removes both, which
            // keeps them in step.
            set {
                if (value.TryGet(out SquadData data)) {
                    Set(SquadIdKey, data.SquadId);
                    Set(SquadMembersCountKey, data.SquadMembersCount);
                }
                else {
                    Remove(SquadIdKey);
                    Remove(SquadMembersCountKey);
                }
            }
        }
    }

    /// <summary>
    /// This is a plain value pair; default(SquadData) has a null id and a count of zero.
    /// </summary>
    public struct SquadData {
        public readonly string SquadId;
        public readonly int SquadMembersCount;

        public SquadData(string squadId, int squadMembersCount) {
            SquadId = squadId;
            SquadMembersCount = squadMembersCount;
        }
    }
}

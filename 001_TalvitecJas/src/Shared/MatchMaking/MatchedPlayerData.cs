/*
 * Gives a typed view of one matched player's bundle: team, name, an optional drop-team name, a bot
 * flag and the drop team. It builds on StrongBundle, so it is writable when built on a Bundle and
 * throws on writes when built on a snapshot.
 */
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.MatchMaking {
    public class MatchedPlayerData : Shared.Meta.StrongBundle {

        public static readonly BundleKey PlayerTeamKey = (BundleKey)"team";
        public static readonly BundleKey PlayerNameKey = (BundleKey)"name";
        public static readonly BundleKey DropTeamNameKey = (BundleKey)"dt_name";
        public static readonly BundleKey IsBotKey = (BundleKey)"bot";
        public static readonly BundleKey DropTeamKey = (BundleKey)"dt";

        public MatchedPlayerData(Bundle bundle) : base(bundle) {
        }

        public MatchedPlayerData(BundleSnapshot bundle) : base(bundle) {
        }

        public string PlayerTeam {
            get => Get(PlayerTeamKey).AsString();
            set => Set(PlayerTeamKey, value);
        }
        
        public string PlayerName {
            get => Get(PlayerNameKey).AsString();
            set => Set(PlayerNameKey, value);
        }

        /// <summary>
        /// Setting None removes the key through StrongBundle's Maybe overload, so no empty value is
        /// ever stored.
        /// </summary>
        public Maybe<string> DropTeamName {
            get => Find(DropTeamNameKey).Map(value => value.AsString());
            set => Set(DropTeamNameKey, value.Map(a => (BundleValue) a));
        }

        /// <summary>
        /// A missing key reads as false, so bundles written without the flag count as human
        /// players.
        /// </summary>
        public bool IsBot {
            get => Find(IsBotKey).Map(a => a.AsBool()).GetOrElse(false);
            set => Set(IsBotKey, value);
        }

        /// <summary>
        /// The drop team is stored as a nested snapshot of its Data and rebuilt with Restore on
        /// every read.
        /// </summary>
        public MatchedPlayerDropTeam DropTeam {
            get => MatchedPlayerDropTeam.Restore(Get(DropTeamKey).AsBundleSnapshot());
            set => Set(DropTeamKey, value.Data);
        }
    }
}

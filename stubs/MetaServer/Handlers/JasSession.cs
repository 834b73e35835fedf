// Stands in for the meta server's access to the game model in a command: the 009 JasPlayer over
// the session's player and its config, built once per config.
using System.Runtime.CompilerServices;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Subscriptions;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public static class JasSession
    {
        private static readonly ConditionalWeakTable<GameConfig, JasGameConfig> Configs = new();

        public static JasPlayer Of(Context context)
        {
            var config = Configs.GetValue(context.Config.Value, c => JasGameConfig.CreateFrom(c));
            return new JasPlayer(context.Player, new Versioned<JasGameConfig>(config, context.Config.Version), context);
        }

        /// <summary>
        /// How many copies of one item the player may hold rented: the limit of its active
        /// subscription's rent content, 0 without one.
        /// </summary>
        public static int RentLimit(JasPlayer player, Context context)
        {
            var limit = 0;
            var hasRent = player.Subscriptions.GetActiveSubscription(context.Now)
                .Map(subscription => subscription.Bonuses.HasRentContent(out limit)).GetOrElse(false);
            return hasRent ? limit : 0;
        }
    }
}

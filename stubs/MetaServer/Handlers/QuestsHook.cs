// Stands in for the meta server's hook that brings the player's quest groups up to now before each operation: a group
// whose schedule has come round generates its quests (and its re-rolls start again).
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace MetaServer.Handlers
{
    [Hook(HookStage.BeforeOperation)]
    public sealed class QuestsHook : IHook
    {
        public void Handle(Context context)
        {
            var player = JasSession.Of(context);
            foreach (var group in player.QuestsManager.Groups)
                group.TryGenerate(context.Now, context.ScriptEngine, player.QuestLifecycleContext, context.Session, player.Analytics);
        }
    }
}

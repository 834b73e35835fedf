/*
 * Holds one static, mutable flag shared by all callers for disabling level-up messages in the
 * current session.
 */
namespace Talvitec.Jas.Client.SceneManagement.LevelUpRewards
{
    public static class LevelUpControllerSetup
    {
        public static bool DisableMessagesInCurrentSession;
    }
}

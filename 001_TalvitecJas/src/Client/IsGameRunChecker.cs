namespace Talvitec.Jas.Client
{
    /// <summary>
    /// Process-wide flags that background loops (such as the meta ping thread) poll: the game is
    /// running from the start of ApplicationInitializer, and it may be paused.
    /// </summary>
    public static class IsGameRunChecker
    {
        private static volatile bool _gameIsRun;
        private static volatile bool _gameOnPause;

        public static bool GameIsRun
        {
            get => _gameIsRun;
            set => _gameIsRun = value;
        }

        public static bool GameOnPause
        {
            get => _gameOnPause;
            set => _gameOnPause = value;
        }
    }
}

/*
 * Base classes for developer console commands under the Game. prefix. The non-generic form
 * registers two entries: Game.<name> runs Execute at once, and Game.Later.<name> takes a float and
 * runs Execute after that many seconds on the console's coroutine manager. The generic form
 * registers one Game.<name> entry that passes the parsed argument to Execute and has no delayed
 * variant.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.CoroutineSystem;

namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools.DeveloperConsole
{
    public abstract class GameDeveloperConsoleCommand
    {
        private const string Prefix = "Game.";
        private const string PrefixLater = "Game.Later.";

        private readonly string _command;
        private readonly string _description;

        protected GameDeveloperConsoleCommand(string command, string description)
        {
            _command = command;
            _description = description;
        }

        protected abstract void Execute(Contexts contexts);

        public void RegisterIn(GameDeveloperConsoleContext console)
        {
            // Each lambda reads console.Contexts when the command is invoked, not at registration.
            // The delayed variant hands the value read at invocation to the coroutine, so it is
            // not read again after the wait.
            console.RegistryCommand(
                Prefix + _command,
                _description,
                () => Execute(console.Contexts));

            console.RegistryCommand<float>(
                PrefixLater + _command,
                _description,
                arg => console.CoroutineManager.StartCoroutine(LateExecuteProcess(arg, console.Contexts)));
        }

        private IEnumerator LateExecuteProcess(float time, Contexts contexts)
        {
            yield return new CoroutineSystemWaitForSeconds(time);
            Execute(contexts);
        }
    }

    public abstract class GameDeveloperConsoleCommand<TArg>
    {
        private const string Prefix = "Game.";

        private readonly string _command;
        private readonly string _description;

        protected GameDeveloperConsoleCommand(string command, string description)
        {
            _command = command;
            _description = description;
        }

        protected abstract void Execute(Contexts contexts, TArg arg);

        public void RegisterIn(GameDeveloperConsoleContext console)
        {
            console.RegistryCommand<TArg>(
                Prefix + _command,
                _description,
                arg => Execute(console.Contexts, arg));
        }
    }
}

/*
 * Registers the developer console's commands with a hand-built container that holds only the GUI
 * manager and localization bindings. It then types lines as a user would and checks that the
 * Graphy command switches the Graphy overlay on and off.
 */
using Opencoding.Console;
using Talvitec.Jas.Client.Applications.Managers.DeveloperTools;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Tayx.Graphy;
using Xunit;
using Zenject;

namespace TalvitecJas.Tests.DeveloperTools
{
    public class DeveloperConsoleTests
    {
        [Fact]
        public void TypedLineRunsTheCommonContextCommand()
        {
            var container = new DiContainer();
            container.Bind<IGuiManager>().FromInstance(
                new GUIManager(new GUIManagerContext(null, null, new UguiVisualizer(null), null, container)));
            container.Bind<ILocalizationManager>().FromInstance(new ManagerLocalization());
            // The object is discarded; constructing it is all that is needed for the commands
            // typed below to run.
            new ManagerDevelopersConsole(container);

            Assert.True(DebugConsole.TypeLine("Graphy true"));
            Assert.True(GraphyManager.Instance.IsEnabled);
            Assert.True(DebugConsole.TypeLine("Graphy false"));
            Assert.False(GraphyManager.Instance.IsEnabled);
        }
    }
}

/*
 * Carries the faction string into the select-loadout controller as its initial parameters, set
 * once at construction.
 */
using Talvitec.Jas.Client.Core.GUI.System;

namespace Talvitec.Jas.Client.UI.SelectLoadoutScreen
{
    public class GuiControllerSelectLoadoutParams : GUIControllerInitialParams
    {
        public readonly string Faction;
        public GuiControllerSelectLoadoutParams(string faction)
        {
            Faction = faction;
        }
    }
}

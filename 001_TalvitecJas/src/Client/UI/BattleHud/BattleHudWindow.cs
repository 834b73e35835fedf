/*
 * Battle HUD window deriving from BaseWindow whose only member is an empty constructor.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.BattleHud
{
    public class BattleHudWindow : BaseWindow
    {
        public BattleHudWindow()
        {
        }
    }
}

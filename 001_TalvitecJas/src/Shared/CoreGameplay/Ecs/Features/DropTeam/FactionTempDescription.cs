/*
 * Holds a single FactionType value on a Unity GameObject and has no logic of its own.
 */
using System;
using Talvitec.Jas.Shared.Model;
using UnityEngine;
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam {
    [Obsolete("Temporary faction data storage, remove when drop team will correctly come from the server")]
    public class FactionTempDescription : MonoBehaviour {
        public FactionType faction;
    }
}

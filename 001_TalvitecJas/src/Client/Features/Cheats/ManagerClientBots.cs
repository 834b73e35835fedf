/*
 * Client cheat bot manager that builds a spawn-bot request from a drop-team member's character id,
 * level and weapons, then adds it as a SpawnBotRequest component on a new client entity.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Cheats
{
    public class ManagerClientBots : IBotManager
    {
        private readonly ClientContext _context;

        public ManagerClientBots(ClientContext context)
        {
            _context = context;
        }

        public void RequestNewBot(DropTeamMemberData dropTeam, Team team, Vector3 position, string name = "")
        {
            var request = CheatSpawnBotRequest.Get();
            request.Character = CharacterDescription.Get();
            request.Character.Id = dropTeam.CharacterId;
            request.Character.Level = dropTeam.CharacterLevel;
            request.CharacterPosition = Maybe<NetVector3>.Some(position.ToNet());
            // Keeps any weapon list the request already has and creates one only when it is null.
            request.CharacterWeapon ??= new List<CharacterWeapon>();
            request.BotTeam = (byte) team.Id;
            request.Name = name;

            // A weapon's slot is its list position plus one. Null entries still count, so ids [a,
            // null, b] give slots 1 and 3, and every weapon gets level 1.
            var weaponIndex = -1;
            foreach (var weaponId in dropTeam.WeaponsId)
            {
                weaponIndex++;
                if (weaponId == null)
                    continue;

                var blueprintId = Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId.ValueOf(weaponId);
                var characterWeapon = CharacterWeapon.Get();
                characterWeapon.Slot = (uint) (weaponIndex + 1);
                characterWeapon.Id = blueprintId.Value;
                characterWeapon.Level = 1;
                request.CharacterWeapon.Add(characterWeapon);
            }

            _context.CreateEntity().AddSpawnBotRequest(request);
        }
    }
}

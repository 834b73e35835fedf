/*
 * Server component mapping victim entity identity to a uint damage amount. The dictionary is not
 * created here, so whoever adds the component must supply it.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics
{
    [Server]
    public class DamageStatisticComponent: IComponent
    {
        /// <summary>
        /// Формат: {victimEntityIdentity: damageAmount, 12: 25, 13: 35, ...}
        /// </summary>
        public Dictionary<CcgEntityId, uint> damageStatistics;
    }
}

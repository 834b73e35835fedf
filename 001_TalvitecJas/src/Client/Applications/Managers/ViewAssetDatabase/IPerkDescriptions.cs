/*
 * Supplies the array of perk descriptions used for view lookups.
 */
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    public interface IPerkDescriptions
    {
        PerkDescription[] PerkDescriptions { get; }
    }
}

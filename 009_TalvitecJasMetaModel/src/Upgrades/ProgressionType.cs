/*
 * Progression kinds stored as a byte: character 1, weapon 2.
 */
using System;

namespace Talvitec.Jas.Meta.Model.Upgrades
{
    public enum ProgressionType : Byte
    {
        Character = 1,
        Weapon = 2
    }
}

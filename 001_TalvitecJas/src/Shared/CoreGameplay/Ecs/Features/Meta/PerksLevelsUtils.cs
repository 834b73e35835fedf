/*
 * Reads and writes a map of perk levels in a compact byte form: a one-byte count followed by that
 * many key and value byte pairs.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    public static class PerksLevelsUtils
    {
        public static Dictionary<int, int> ReadPerksLevels(IDataReader reader)
        {
            Dictionary<int, int> perksLevels = new();

            // A zero count yields an empty dictionary; a repeated key in the input would make
            // Dictionary.Add throw.
            byte length = reader.ReadByte();

            if (length == 0)
                return perksLevels;

            for (int i = 0; i < length; i++)
            {
                byte key = reader.ReadByte();
                byte value = reader.ReadByte();

                perksLevels.Add(key, value);
            }

            return perksLevels;
        }

        public static void WritePerksLevels(IDataWriter writer, IReadOnlyDictionary<int, int> perksLevels)
        {
            // A null map and an empty map are written the same way, so both read back as an empty
            // dictionary.
            if (perksLevels is null || perksLevels.Count == 0)
            {
                writer.WriteByte(0);
                return;
            }

            // Count, keys and values are each cast to one byte, so only 0–255 survive unchanged; a
            // value of 300 is written as 44. Pairs go out in the dictionary's enumeration order.
            writer.WriteByte((byte)perksLevels.Count);

            foreach ((int key, int value) in perksLevels)
            {
                writer.WriteByte((byte)key);
                writer.WriteByte((byte)value);
            }
        }
    }
}

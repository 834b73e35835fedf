/*
 * Replicated Beacon Rush settings: the point total that wins a match and a list of coefficients.
 * The wire format is winPoints as a float, then the coefficient count as an int, then that many
 * floats, so ReadFrom and WriteTo must keep the same order. Every method except ReadFrom expects
 * winPointsCoefficient to be non-null, and CopyTo and EqualsTo cast their argument to this type.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Jas.Shared.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush
{
    [Client]
    public class BeaconRushGameSettingsComponent : IReplicationComponent
    {
        public float winPoints;
        public float[] winPointsCoefficient;

        public void ReadFrom(IDataReader reader)
        {
            winPoints = reader.ReadFloat();
            var length = reader.ReadInt();
            // A negative count is rejected as invalid data before anything is read into the list;
            // a count of zero yields an empty array.
            if (length < 0)
            {
                throw new InvalidDataException($"Invalid win points coefficient count: {length}");
            }

            var coefficients = new List<float>();
            for (var i = 0; i < length; i++)
            {
                coefficients.Add(reader.ReadFloat());
            }

            winPointsCoefficient = coefficients.ToArray();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteFloat(winPoints);
            writer.WriteInt(winPointsCoefficient.Length);
            for (var i = 0; i < winPointsCoefficient.Length; i++)
            {
                writer.WriteFloat(winPointsCoefficient[i]);
            }
        }

        public void CopyTo(IReplicationComponent component)
        {
            var other = (BeaconRushGameSettingsComponent) component;
            other.winPoints = winPoints;

            // The target array is reused when it already has the right length, so repeated copies
            // of settings with the same count allocate nothing.
            if (other.winPointsCoefficient == null
                || other.winPointsCoefficient.Length != winPointsCoefficient.Length)
            {
                other.winPointsCoefficient = new float[winPointsCoefficient.Length];
            }

            Array.Copy(winPointsCoefficient, other.winPointsCoefficient, winPointsCoefficient.Length);
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var other = (BeaconRushGameSettingsComponent) component;
            // Values within 0.01 of each other count as equal, both for winPoints and for each
            // coefficient; arrays of different lengths are never equal.
            if (!FloatUtils.AlmostEqual(winPoints, other.winPoints, 0.01f))
            {
                return false;
            }

            if (winPointsCoefficient.Length != other.winPointsCoefficient.Length)
            {
                return false;
            }
            for (var i = 0; i < winPointsCoefficient.Length; i++)
            {
                if (!FloatUtils.AlmostEqual(winPointsCoefficient[i], other.winPointsCoefficient[i], 0.01f))
                {
                    return false;
                }
            }

            return true;
        }
    }
}

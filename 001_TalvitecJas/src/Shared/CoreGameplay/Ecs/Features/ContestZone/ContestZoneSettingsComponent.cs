/*
 * Unique meta component that carries the contest zone settings and replicates them as a JSON
 * string. Setting Data serializes it at once, so the stored JSON matches the object set through
 * it; reading from the network deserializes the JSON back into Data.
 */
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using Newtonsoft.Json;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone
{
    [Unique]
    [MetaAttribute]
    public class ContestZoneSettingsComponent : IReplicationComponent
    {
        private string _serializedJson;
        private ContestZoneSettings _data;

        public ContestZoneSettings Data
        {
            get => _data;
            set
            {
                _data = value;
                _serializedJson = JsonConvert.SerializeObject(_data);
            }
        }

        public void ReadFrom(IDataReader reader)
        {
            _serializedJson = reader.ReadString();
            _data = JsonConvert.DeserializeObject<ContestZoneSettings>(_serializedJson);
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteString(_serializedJson);
        }

        /// <summary>
        /// CopyTo goes through the Data setter, so the target serializes its own JSON; the settings
        /// object itself is shared by reference, not cloned.
        /// </summary>
        public void CopyTo(IReplicationComponent component)
        {
            ((ContestZoneSettingsComponent) component).Data = _data;
        }

        /// <summary>
        /// Equality compares the JSON strings, so two settings objects that serialize the same
        /// count as equal.
        /// </summary>
        public bool EqualsTo(IReplicationComponent component)
        {
            var rhs = (ContestZoneSettingsComponent) component;
            return rhs._serializedJson == _serializedJson;
        }
    }
}

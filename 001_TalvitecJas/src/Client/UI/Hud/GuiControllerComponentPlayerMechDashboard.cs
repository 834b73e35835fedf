/*
 * Tracks a mech count per player id; each count lives in its own container, which is added to the
 * dashboard model under the id's decimal string on the first update and only rewritten on later
 * updates.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;

namespace Talvitec.Jas.Client.UI.Hud
{
    public class GuiControllerComponentPlayerMechDashboard : GuiControllerComponentBase<ModelComponentDictionaryComponentsContainer>
    {
        private readonly Dictionary<int, ModelComponentInt> _playersMatchCountMap = new Dictionary<int, ModelComponentInt>();

        public void CreateOrUpdatePlayer(int id, int mechCount)
        {
            if (_playersMatchCountMap.TryGetValue(id, out var value))
            {
                value.Value.Value = mechCount;
                return;
            }

            var model = new ModelsComponentContainer();
            value = model.RegistryComponent<ModelComponentInt>("mechCount", new ModelComponentInt());
            value.Value.Value = mechCount;
            _playersMatchCountMap.Add(id, value);
            Model.Model.Add(id.ToString(), model);
        }

        /// <summary>
        /// Drops both the map entry and the model key, so a later CreateOrUpdatePlayer for that id
        /// builds a new container.
        /// </summary>
        public void RemovePlayer(int id)
        {
            _playersMatchCountMap.Remove(id);
            Model.Model.Remove(id.ToString());
        }
    }
}

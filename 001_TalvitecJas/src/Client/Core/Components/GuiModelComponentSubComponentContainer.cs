/*
 * Model component that owns a nested component container. The container is created fresh in the
 * constructor and held in a NotifierProperty.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiModelComponentSubComponentContainer : ModelComponentBase
    {
        public readonly NotifierProperty<ModelsComponentContainer> ComponentContainer;

        public GuiModelComponentSubComponentContainer()
        {
            ComponentContainer = new NotifierProperty<ModelsComponentContainer>()
            {
                Value = new ModelsComponentContainer()
            };
        }
    }
}

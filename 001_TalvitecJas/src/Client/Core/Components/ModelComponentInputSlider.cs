/*
 * A slider model. Value holds the observable current value, and OnChangeValue is a separate event
 * carrying a float argument, exposed through the IGameEvent interface.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.ExtendedTypes;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentInputSlider : ModelComponentBase
    {
        public IGameEvent<GameEventSimpleArg<float>> OnChangeValue { get; }
            = new GameEvent<GameEventSimpleArg<float>>();

        public  NotifierProperty<float> Value { get; } = new NotifierProperty<float>();
    }
}

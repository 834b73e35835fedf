/*
 * Holds a current and a maximum integer and raises OnValueChange after either one is set, even
 * when the value is unchanged. No range check ties the current value to the maximum.
 */
using System;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentDigitalProgressbar : ModelComponentBase
    {
        public event Action OnValueChange;

        private int _currentValue;
        private int _maxValue;

        private void Dispatch()
        {
            OnValueChange?.Invoke();
        }

        public int CurrentValue
        {
            get => _currentValue;
            set
            {
                _currentValue = value;
                Dispatch();
            }
        }

        /// <summary>
        /// Setting both values fires the event twice, once for each property.
        /// </summary>
        public int MaxValue
        {
            get => _maxValue;
            set
            {
                _maxValue = value;
                Dispatch();
            }
        }
    }
}

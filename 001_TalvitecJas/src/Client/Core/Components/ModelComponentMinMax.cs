using Talvitec.Jas.Client.Core.ExtendedTypes;

namespace Talvitec.Jas.Client.Core.Components
{
    /// <summary>
    /// Хранит в себе мин и макс значения прогресса.
    /// Например для ползунка на регуляторе громкости.
    /// </summary>
    public sealed class ModelComponentMinMax : ModelComponentBase
    {
        public NotifierProperty<float> Min { get; } = new NotifierProperty<float>();
        public NotifierProperty<float> Max { get; } = new NotifierProperty<float>();
    }
}

/*
 * Generates increasing integers and stores the last one in a bundle under a given key, so the
 * counter lives in that bundle's data. The first Next writes and returns the start value, which is
 * 1 by default. Each later call reads the stored value, adds one and writes it back, giving 1, 2,
 * 3 and so on.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class IntSequence
    {
        private readonly Bundle _bundle;
        private readonly BundleKey _name;
        private readonly int _startValue;

        public IntSequence(Bundle bundle, BundleKey name) : this(1, bundle, name)
        {
        }

        public IntSequence(int startValue, Bundle bundle, BundleKey name)
        {
            _startValue = startValue;
            _bundle = bundle;
            _name = name;
        }

        public int Next()
        {
            if (_bundle.TryGet(_name, out var currentVal))
            {
                // Relies on the stored value being an int; AsInt decides what happens otherwise.
                var newVal = currentVal.AsInt() + 1;
                _bundle[_name] = newVal;
                return newVal;
            }

            _bundle[_name] = _startValue;
            return _startValue;
        }
    }
}

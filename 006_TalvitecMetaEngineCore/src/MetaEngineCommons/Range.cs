namespace Talvitec.Meta.Engine.Commons
{
    /// <summary>
    /// A pair of bounds, From and To.
    /// </summary>
    public readonly struct Range<T>
    {
        public readonly T From;
        public readonly T To;

        public Range(T from, T to)
        {
            From = from;
            To = to;
        }
    }
}

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    /// <summary>
    /// Type codes of BundleEntryDto.ValueType. They are stored and sent, so they must remain
    /// unchanged. The values are this code's own choice.
    /// </summary>
    public static class EntryValueType
    {
        public const byte Int = 1;
        public const byte Long = 2;
        public const byte Double = 3;
        public const byte String = 4;
        public const byte Bool = 5;
        public const byte DateTime = 6;
        public const byte TimeSpan = 7;
        public const byte BundleSnapshot = 8;
        public const byte Tag = 9;
        public const byte BlueprintId = 10;
        public const byte ItemId = 11;
    }
}

/*
 * Wraps script source text as a value key. Equality compares the text by value, and the hash is
 * computed once at construction.
 */
namespace Talvitec.Meta.Engine.Core.Scripts
{
    public readonly struct ScriptDescriptor
    {
        public readonly string SourceCode;

        private readonly int _hashCode;

        public ScriptDescriptor(string sourceCode)
        {
            SourceCode = sourceCode;
            // A null sourceCode throws here.
            _hashCode = sourceCode.GetHashCode();
        }

        public bool Equals(ScriptDescriptor other)
        {
            return SourceCode == other.SourceCode;
        }

        public override bool Equals(object obj)
        {
            return obj is ScriptDescriptor scriptDescriptor && Equals(scriptDescriptor);
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }
    }
}

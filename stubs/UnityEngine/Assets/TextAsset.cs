// Stand-in for UnityEngine.TextAsset: a text file asset; Resources.Load gives one for a text file under the
// Resources folder.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            this.text = text ?? string.Empty;
        }

        public string text { get; }

        public override string ToString() => text;
    }
}

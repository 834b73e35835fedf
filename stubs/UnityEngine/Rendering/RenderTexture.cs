// Stand-in for UnityEngine.RenderTexture: a texture a camera renders into (no pixels here).
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int width { get; set; }

        public int height { get; set; }

        public int depth { get; set; }

        public void Release() { }
    }
}

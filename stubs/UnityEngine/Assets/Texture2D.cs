// Stand-in for UnityEngine.Texture2D: a 2D image asset (blank here).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private static Texture2D s_BlackTexture;

        public static Texture2D blackTexture => s_BlackTexture ??= new Texture2D { name = "BlackTexture" };
    }
}

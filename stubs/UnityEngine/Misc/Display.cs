// Stand-in for UnityEngine.Display: the screens the player draws to (one, the size of Screen).
namespace UnityEngine
{
    public class Display
    {
        private static readonly Display s_Main = new Display();

        public static Display main => s_Main;

        public static Display[] displays => new[] { s_Main };

        public int systemWidth => Screen.width;

        public int systemHeight => Screen.height;

        public bool active => true;

        public void Activate() { }
    }
}

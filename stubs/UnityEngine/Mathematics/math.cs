// Stand-in for Unity.Mathematics.math: the math package's scalar functions the code calls.
namespace Unity.Mathematics
{
    public static class math
    {
        public static int min(int x, int y) => x < y ? x : y;

        public static float min(float x, float y) => x < y ? x : y;

        public static int max(int x, int y) => x > y ? x : y;

        public static float max(float x, float y) => x > y ? x : y;
    }
}

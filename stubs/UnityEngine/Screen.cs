// Stand-in for UnityEngine.Screen (Unity engine), written for this project; the host sets the size.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }
}

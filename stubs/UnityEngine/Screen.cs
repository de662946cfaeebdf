// Engine stand-in: UnityEngine.Screen and Resolution; a 1920x1080 display whose size SetResolution changes.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString()
        {
            return width + " x " + height + " @ " + refreshRate + "Hz";
        }
    }

    public static class Screen
    {
        private static readonly int[,] modes =
        {
            { 1024, 768 }, { 1280, 720 }, { 1280, 1024 }, { 1366, 768 }, { 1600, 900 }, { 1920, 1080 }, { 2560, 1440 }
        };

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        // The modes of the stand-in display, smallest first, as Unity lists them.
        public static Resolution[] resolutions
        {
            get
            {
                Resolution[] list = new Resolution[modes.GetLength(0)];
                for (int i = 0; i < list.Length; i++)
                {
                    list[i] = new Resolution { width = modes[i, 0], height = modes[i, 1], refreshRate = 60 };
                }
                return list;
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The size changes at once here, while Unity applies a resolution switch only after
            // the current frame ends.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}

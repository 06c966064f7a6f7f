// Stand-in for UnityEngine.Input (Unity engine), written for this project: the host sets the mouse.
namespace UnityEngine
{
    public static class Input
    {
        static Vector3 nextPosition;
        static bool nextHeld, held, wasHeld;

        public static Vector3 mousePosition { get; private set; }

        // Host/tests only: the mouse state that the next frame sees.
        public static void SetMouse(Vector3 screenPosition, bool held)
        {
            nextPosition = screenPosition;
            nextHeld = held;
        }

        // Called by Engine.Step at the start of each frame to compute the button edges.
        internal static void BeginFrame()
        {
            wasHeld = held;
            held = nextHeld;
            mousePosition = nextPosition;
        }

        public static bool GetMouseButton(int button) { return button == 0 && held; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
    }
}

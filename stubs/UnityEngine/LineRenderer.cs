// Stand-in for UnityEngine.LineRenderer (Unity engine), written for this project.
namespace UnityEngine
{
    /// <summary>
    /// LineRenderer derives straight from Component here, whereas Unity's LineRenderer is a
    /// Renderer.
    /// </summary>
    public class LineRenderer : Component
    {
        public bool useWorldSpace = true;
        [SerializeField] Vector3[] positions = new Vector3[2];

        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }
}

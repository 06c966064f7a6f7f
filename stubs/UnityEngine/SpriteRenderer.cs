// Stand-in for UnityEngine.SpriteRenderer (Unity engine), written for this project.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }
}

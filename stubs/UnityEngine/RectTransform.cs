// Stand-in for UnityEngine.RectTransform (Unity engine), written for this project.
namespace UnityEngine
{
    // Plain values: no layout is computed; anchoredPosition is the local x/y.
    public sealed class RectTransform : Transform
    {
        RectTransform() { }
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
        public Vector2 sizeDelta { get; set; }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
    }
}

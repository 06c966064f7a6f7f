// Stand-in for UnityEngine.BoxCollider2D (Unity engine), written for this project.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        // The axis-aligned bounds of the box after the transform's scale, rotation and position.
        internal void GetBounds(out Vector2 min, out Vector2 max)
        {
            Vector3 scale = transform.lossyScale;
            min = new Vector2(float.MaxValue, float.MaxValue);
            max = new Vector2(float.MinValue, float.MinValue);
            for (int i = 0; i < 4; i++)
            {
                Vector2 local = offset + new Vector2(size.x * (i % 2 - 0.5f), size.y * (i / 2 - 0.5f));
                Vector2 corner = transform.position + transform.rotation * new Vector3(local.x * scale.x, local.y * scale.y, 0f);
                min = new Vector2(Mathf.Min(min.x, corner.x), Mathf.Min(min.y, corner.y));
                max = new Vector2(Mathf.Max(max.x, corner.x), Mathf.Max(max.y, corner.y));
            }
        }
    }
}

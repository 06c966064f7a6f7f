// Stand-in for UnityEngine.Camera (Unity engine), written for this project: an orthographic 2D camera looking along +z.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        // The first active, enabled camera whose GameObject is tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.Objects())
                {
                    Camera camera = g.GetComponent<Camera>();
                    if (camera != null && camera.enabled && g.activeInHierarchy && g.CompareTag("MainCamera")) return camera;
                }
                return null;
            }
        }

        /// <summary>
        /// Neither the camera's rotation nor the orthographic flag is used, and the full screen
        /// stands in for the viewport. Results are as for an unrotated orthographic camera, while
        /// Unity applies the camera's whole transform and viewport.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 center = transform.position;
            float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
            return new Vector3(center.x + (position.x / Screen.width * 2f - 1f) * halfWidth,
                center.y + (position.y / Screen.height * 2f - 1f) * halfHeight, center.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 center = transform.position;
            float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
            return new Vector3(((position.x - center.x) / halfWidth + 1f) * 0.5f * Screen.width,
                ((position.y - center.y) / halfHeight + 1f) * 0.5f * Screen.height, position.z - center.z);
        }
    }
}

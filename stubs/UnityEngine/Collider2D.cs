// Stand-in for UnityEngine.Collider2D (Unity engine), written for this project.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        // The Rigidbody2D on this object or its nearest parent that has one, as Unity attaches it.
        internal Rigidbody2D attachedBody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }
    }
}

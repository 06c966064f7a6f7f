// Stand-in for UnityEngine.Rigidbody2D (Unity engine), written for this project; Physics2DWorld moves it.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public bool simulated = true;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public RigidbodyConstraints2D constraints;
        public float gravityScale = 1f;
        public Vector2 velocity;

        // Mass is 1: a Force acts for one fixed step, an Impulse changes the velocity at once.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }
    }
}

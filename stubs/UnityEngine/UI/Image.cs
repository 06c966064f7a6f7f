// Stand-in for UnityEngine.UI.Image (Unity UI), written for this project.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float fill = 1f;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }
}

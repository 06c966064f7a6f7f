// Stand-in for UnityEngine.UI.Text (Unity UI), written for this project.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
    }
}

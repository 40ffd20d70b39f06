// Stand-in for Unity's UI graphics (Graphic, Text, Image): they hold what they would show; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        private static Material _defaultMaterial;
        private Material _material;

        // Like Unity, a graphic without its own material shows one shared default material.
        public Material material
        {
            get
            {
                if (_material != null)
                {
                    return _material;
                }
                if (_defaultMaterial == null)
                {
                    _defaultMaterial = new Material();
                }
                return _defaultMaterial;
            }
            set { _material = value; }
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }
}

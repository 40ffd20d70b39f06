// Stand-in for TextMesh Pro's world-space text: it holds its text and alpha; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text { get; set; } = "";
        public float alpha { get; set; } = 1;
    }
}

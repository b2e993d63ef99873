// Stand-in for TextMeshPro: a 3D text component that holds its text.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Behaviour
    {
        public string text = "";
    }
}
